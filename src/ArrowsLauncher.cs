/*
 * Creates a fixed set of arrows as children when the scene starts, scatters them randomly inside a
 * box, and fires them one after another when a DollPart enters its trigger. The collider turns
 * itself off on the first such contact, so the volley runs only once.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent( typeof( Collider ) )]
public class ArrowsLauncher : MonoBehaviour
{
	#region Private fields
	
	private Arrow[] _arrows;

	[SerializeField]
	private Arrow _arrowPrefab;

	[SerializeField]
	private int _arrowsCount;

	[SerializeField]
	private float _arrowsAngle;

	[SerializeField]
	private float _arrowsDelay;

	[SerializeField]
	private Vector2 _spawnZone = new Vector2( 10f, 10 );

	[SerializeField]
	private bool _widthSpawn = true;

	[SerializeField]
	private bool _heightSpawn = true;
	#endregion


	#region Unity handlers
	
	void Start()
	{
		collider.isTrigger = true;
		// Arrows are named arrow1, arrow2 and so on, and Arrow.Attach relies on that prefix to
		// ignore other arrows.
		_arrows = new Arrow[_arrowsCount];

		for( int i = 0; i < _arrowsCount; i++ )
		{
			_arrows[i] = (Arrow)Instantiate( _arrowPrefab );
			_arrows[i].name = "arrow" + ( i + 1 );
			_arrows[i].transform.parent = transform;

			// Without a Game instance the arrows keep the placement they have in the prefab.
			if( Game.Instanse == null )
				continue;

			Vector3 pos = Vector3.zero;

			// Offsets are centred on the launcher: a zone width of 10 gives X between -5 and 5.
			if( _widthSpawn )
				pos.x += Random.Range( -_spawnZone.x * 0.5f, _spawnZone.x * 0.5f );

			if( _heightSpawn )
				pos.y += Random.Range( -_spawnZone.y * 0.5f, _spawnZone.y * 0.5f );

			_arrows[i].transform.localPosition = pos;
			_arrows[i].transform.localEulerAngles = new Vector3( 0, 0, _arrowsAngle );
		}
	}

	void OnTriggerEnter( Collider other )
	{
		if( !other.GetComponent<DollPart>() )
			return;

		collider.enabled = false;
		StartCoroutine( Shoot() );
	}

	void OnDrawGizmosSelected()
	{
		// Draws the spawn box in the launcher's local space, so it matches the local positions set
		// in Start.
		Gizmos.matrix = Matrix4x4.TRS( transform.position, transform.rotation, transform.lossyScale );
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube( Vector3.zero, _spawnZone );
	}
	#endregion
	
	
	#region Private methods
	
	private IEnumerator Shoot()
	{
		for( int i = 0; i < _arrows.Length; i++ )
		{
			// The delay comes before each shot, so with three arrows and 0.5 s the last one fires
			// 1.5 s after the contact.
			yield return new WaitForSeconds( _arrowsDelay );
			_arrows[i].Shoot();
		}
	}
	#endregion
}
