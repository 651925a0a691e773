/*
 * Indexes the child ParticleElements by lower-cased name in a static dictionary so any code can
 * look them up through Get.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticlesManager : MonoBehaviour
{
	private static Dictionary<string, ParticleElement> _elements = new Dictionary<string, ParticleElement>();
	
	private static ParticlesManager _instance;

	#region Unity handlers

	private void Awake()
	{
		if( _instance == null )
			_instance = this;
		
		// The dictionary is rebuilt on every Awake; child names must be unique ignoring case, or
		// Add throws.
		_elements.Clear();
		var childElements = GetComponentsInChildren<ParticleElement>();
		foreach( var e in childElements )
			_elements.Add( e.name.ToLower(), e );
	}

	#endregion


	#region Public API

	public static ParticleElement Get( string particleName )
	{
		// The lookup ignores case, and an unknown name returns null.
		return !_elements.ContainsKey( particleName.ToLower() ) ? null : _elements[particleName.ToLower()];
	}
	#endregion
}
