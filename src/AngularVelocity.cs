/*
 * Spins the attached Rigidbody about the Z axis at a fixed rate, set again on every physics step.
 */
using UnityEngine;

[RequireComponent( typeof( Rigidbody ) )]
public class AngularVelocity : MonoBehaviour
{
	private Rigidbody _rigidbody;

	[SerializeField]
	private float _velocity;

	private void Awake()
	{
		_rigidbody = rigidbody;
	}

	private void FixedUpdate()
	{
		_rigidbody.angularVelocity = new Vector3( 0, 0, _velocity );
	}
}
