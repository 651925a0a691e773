/*
 * Pushes anything that collides with this object away from its centre, spreading the push over
 * several physics steps.
 */
using UnityEngine;

[RequireComponent( typeof( Collider ) )]
public class Bouncy : MonoBehaviour
{
	#region Private fields

	private Vector3 _force;

	[SerializeField]
	private ForceMode _forceMode;

	[SerializeField]
	private float _bounceForce = 3000;

	[SerializeField]
	private int _bounceFrames = 5;
	#endregion


	#region Unity handlers

	private void OnCollisionEnter( Collision collision )
	{
		AddForce( collision );
	}
	#endregion
	
	
	#region Private methods

	private void AddForce( Collision collision )
	{
		// The force points from this object's position to the first contact point, scaled by
		// _bounceForce, so contacts farther from the centre push harder.
		_force = ( collision.contacts[0].point - transform.position ) * _bounceForce;
		StartCoroutine( Blow( _force, collision.rigidbody, _bounceFrames ) );
	}

	private System.Collections.IEnumerator Blow( Vector3 force, Rigidbody body, int frames )
	{
		for( int i = 0; i < frames; i++ )
		{
			// The strength fades linearly: with 5 frames the multipliers are 1, 0.8, 0.6, 0.4 and
			// 0.2.
			body.AddForce( force * Mathf.Lerp( 1, 0, (float)i / frames ), _forceMode );
			yield return new WaitForFixedUpdate();
		}
	}
	#endregion
}
