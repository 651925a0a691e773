/*
 * Moves an arrow along its local negative X axis once Shoot is called, and stops it at the first
 * suitable collider found by trigger contact or by a short raycast. On a hit it either blows up a
 * Bomb and moves itself far away, or becomes a physics body pinned to the target by a breakable
 * FixedJoint, then pushes and damages what it hit. Shoot and hit sounds are also logged as replay
 * events under the arrow's scene path, which Start captures.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.UI;

public class Arrow : MonoBehaviour
{
	#region Private fields

	private Transform _transform;

	private Vector2 _shootPosition;

	private Transform _attach;

	private RaycastHit _hit;
	private BoxCollider _attachCollider;
	private bool _isFlying;

	[SerializeField]
	[UnityEngine.Space( 10 )]
	private AudioSource _shootSound;

	[SerializeField]
	private AudioSource _hitSound;

	[SerializeField]
	private float _mass = 0.5f;

	[SerializeField]
	private float _speed = 200;

	[SerializeField]
	private float _forceMultiplier = 1;

	[SerializeField]
	private float _damageMultiplier = 1;

	[SerializeField]
	private float _breakForce = 200;
	private string _path;

	#endregion


	#region Unity handlers

	private void Awake()
	{
		_transform = transform;

		// The collider starts as a trigger so a flying arrow detects contacts without bouncing off
		// them; Attach makes it solid once it sticks.
		collider.isTrigger = true;

		// Without a Game instance the arrow never reacts to contacts.
		if( Game.Instanse == null )
			collider.enabled = false;
	}

	private void Start()
	{
		_path = ReplaySystem.ReplayManager.GetGameObjectPath( transform );
	}

	private void OnTriggerEnter( Collider other )
	{
		if( _isFlying )
			Attach( other );
	}

	private void Update()
	{
		if( !_isFlying )
			return;

		// Speed is in units per second: with _speed 200 and a 0.02 s frame the arrow moves 4 units
		// along -X.
		_transform.Translate( -_speed * Time.deltaTime, 0, 0, Space.Self );

		Debug.DrawLine( _transform.position, _transform.position + ( _transform.position - (Vector3)_shootPosition ).normalized * 1.25f );

		// Looks 1.25 units ahead along the direction travelled since Shoot; here it attaches only
		// to hits without a Rigidbody, and moving bodies are left to the trigger path.
		if( Physics.Raycast( _transform.position, ( _transform.position - (Vector3)_shootPosition ).normalized, out _hit, 1.25f ) && _hit.collider.attachedRigidbody == null )
			Attach( _hit.collider );
	}

	#endregion


	#region Public API

	public void Shoot()
	{
		_shootPosition = _transform.position;
		_isFlying = true;
		PlayShootSound();
	}

	public void PlayShootSound()
	{
		_shootSound.Play();

		if( Game.Instanse != null && Game.Instanse.ReplayManager.IsRecording )
			Game.Instanse.ReplayManager.AddEvent( _path, "PlayShootSound" );
	}

	public void PlayHitSound()
	{
		_hitSound.Play();

		if( Game.Instanse != null && Game.Instanse.ReplayManager.IsRecording )
			Game.Instanse.ReplayManager.AddEvent( _path, "PlayHitSound" );
	}

	#endregion


	#region Private methods

	private void Attach( Collider other )
	{
		// Ignores triggers, other arrows (ArrowsLauncher gives them the "arrow" name prefix),
		// anything on the arrow's own layer, wheels and saws, and the arrow keeps flying.
		if( other.isTrigger || other.name.StartsWith( "arrow" ) || other.gameObject.layer == gameObject.layer || other.GetComponent<VehicleWheel>() || other.GetComponent<Saw>() )
			return;

		var bomb = other.GetComponent<Bomb>();

		if( bomb )
		{
			bomb.Blow(0);
			// Moves the arrow 1000 units down in world space instead of destroying it.
			_transform.Translate( 0, -1000, 0, Space.World );
			_isFlying = false;
			return;
		}

		// The arrow takes the target's layer and becomes a solid body of mass _mass, with Z
		// movement and X/Y rotation frozen so it stays in the 2D plane.
		gameObject.layer = other.gameObject.layer;
		collider.isTrigger = false;
		var rb = gameObject.AddComponent<Rigidbody>();
		rb.interpolation = RigidbodyInterpolation.Interpolate;
		rb.mass = _mass;
		rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		var joint = gameObject.AddComponent<FixedJoint>();
		joint.connectedBody = other.attachedRigidbody;
		// Force and torque share the limit _breakForce, so a pull or twist beyond it frees the
		// arrow.
		joint.breakForce = joint.breakTorque = _breakForce;

		if( other.attachedRigidbody != null )
			other.attachedRigidbody.AddForce( ( (Vector2)_transform.position - _shootPosition ).normalized * 100 * _forceMultiplier * _speed );

		var dollPart = other.GetComponent<DollPart>();

		if( dollPart )
			dollPart.Damage( (int)( _speed * _damageMultiplier ), new[] { dollPart.transform.position }, 1 );

		_isFlying = false;
		PlayHitSound();
	}

	#endregion
}
