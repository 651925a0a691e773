/*
 * Creates _count parallax elements as children in Awake, each with a random Strength between _min
 * and _max. Stronger elements are placed in a smaller area and drawn smaller and lighter. Each
 * Parallax records its origin in its own Start, after these placements.
 */
using System;
using UnityEngine;

public class ParallaxBackGenerator : MonoBehaviour
{
	#region Private fields
	
	[SerializeField]
	private Parallax _paralaxElementPrefab;
	
	[SerializeField]
	private Vector2 _zone = new Vector2( 10, 10 );
	
	[Range( 0, 1 )]
	[SerializeField]
	private float _zoneCoeff = 0.2f;
	
	[SerializeField]
	private float _zCoeff = 10;
	
	[Range( 0, 1 )]
	[SerializeField]
	private float _min = 0.5f;
	
	[Range( 0, 1 )]
	[SerializeField]
	private float _max = 0.9f;
	
	[SerializeField]
	private int _count = 100;
	
	#endregion
	
	
	#region Unity handlers

	void Awake()
	{
		for( int i = 0; i < _count; i++ )
		{
			var newElement = (Parallax)Instantiate( _paralaxElementPrefab );
			newElement.Strength = UnityEngine.Random.Range( _min, _max );
			newElement.ZCoeff = _zCoeff;
			newElement.transform.parent = transform;
			// The position is random within the zone and shrinks toward _zoneCoeff as strength
			// rises: strength 1 with a coefficient of 0.2 uses a fifth of the zone.
			newElement.transform.localPosition = new Vector3( UnityEngine.Random.Range( 0f, _zone.x ), UnityEngine.Random.Range( 0f, _zone.y ) ) * Mathf.Lerp( 1, _zoneCoeff, newElement.Strength );
			// The scale factor runs from 4 at strength 0 to 0.1 at strength 1; strength 0.5 gives
			// 2.05.
			newElement.transform.localScale *= Mathf.Lerp( 4, 0.1f, newElement.Strength );
			var spriteRenderer = newElement.GetComponent<SpriteRenderer>();
			
			if( spriteRenderer == null )
				continue;
			
			// The tint runs from 0.4 grey to 0.8 grey with strength; elements without a
			// SpriteRenderer keep their colour.
			spriteRenderer.color = Color.Lerp( new Color( 0.4f, 0.4f, 0.4f ), new Color( 0.8f, 0.8f, 0.8f ), newElement.Strength );
		}
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		// The outer box is the full zone and the inner box is the zone used at strength 1, both
		// measured from the generator's corner.
		Gizmos.DrawWireCube( transform.position + (Vector3)_zone * 0.5f, _zone );
		Gizmos.DrawWireCube( transform.position + (Vector3)( _zone * _zoneCoeff ) * 0.5f, _zone * _zoneCoeff );
	}
	
	#endregion
}
