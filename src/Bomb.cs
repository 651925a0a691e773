/*
 * Explodes after a hard enough collision or when Blow is called directly, hiding the bomb, playing
 * its effects and shaking the camera. While a Game is running, BlowCoroutine grows a sphere over
 * _blowTime and pushes bodies inside it with a fading impulse. Inside that sphere it also sets off
 * nearby bombs through DoBlow and damages DollParts, then destroys the object once the particles
 * finish. Each Blow is recorded as a replay event with its time, and during playback Update shows
 * the renderer again until the replay reaches that time. A TNT bomb blown while the goal is of TNT
 * type adds one to the goal value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ReplaySystem;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent( typeof( Collider ), typeof( Rigidbody ), typeof( Renderer ) )]
public class Bomb : MonoBehaviour
{
	#region Private fields

	private bool _isBlowed;
	private ReplayManager _replayManager;
	
	[SerializeField]
	private ParticleSystem _blowParticles;

	[SerializeField]
	private AudioSource _sound;

	[SerializeField]
	private float _blowDelay;

	[SerializeField]
	private bool _isTNT;

	[SerializeField]
	private float _triggerForce = 10;

	[SerializeField]
	private float _blowForce = 100;

	[SerializeField]
	private float _blowRadius = 15;

	[SerializeField]
	private float _blowTime = 0.1f;

	[SerializeField]
	private float _cameraShake = 1;
	private float _pitch;
	private Vector3 _pos;
	private float _radius;
	private float _force;
	/// <summary>
	/// Stays at float.MaxValue until Blow runs, so a bomb that never blows stays visible for the
	/// whole replay.
	/// </summary>
	private float _blowTimeForReplay;
	#endregion


	#region Public API
	
	public Renderer Renderer
	{
		get { return renderer; }
	}

	public void Blow( float blowTime )
	{
		_blowTimeForReplay = blowTime;
		_isBlowed = true;
		renderer.enabled = false;
		collider.enabled = false;
		rigidbody.isKinematic = true;

		if( _blowParticles != null )
			_blowParticles.Play( true );

		if( _sound != null )
			_sound.Play();

		// The shake lasts four times the blast duration; the defaults give 0.4 and a strength of
		// 100 * 1 * 0.0015 = 0.15.
		UnityEngine.Object.FindObjectOfType<CameraFollow>().Shake( _blowTime * 4, _blowForce * _cameraShake * 0.0015f );

		if( Game.Instanse != null )
			StartCoroutine( BlowCoroutine() );

		if( _isTNT && Game.Instanse != null && Game.Instanse.Goal != null && Game.Instanse.Goal.Type == GoalType.TNT )
			App.UserData.GoalValue.Add( 1 );

		if( Game.Instanse != null && Game.Instanse.ReplayManager.IsRecording )
			Game.Instanse.ReplayManager.AddEvent( ReplayManager.GetGameObjectPath( transform ), "Blow", Game.Instanse.ReplayManager.RecordTime );
	}
	#endregion


	#region Unity handlers

	private void Awake()
	{
		_replayManager = FindObjectOfType<ReplayManager>();

		// Each bomb gets its own random pitch, which Update then scales by the time scale so the
		// sound follows slow motion.
		_pitch = Random.Range( 0.8f, 1.2f );

		_blowTimeForReplay = float.MaxValue;

		// Outside a game the bomb is frozen in place.
		if( Game.Instanse == null )
			rigidbody.isKinematic = true;

		_sound.enabled = App.UserData.Sound.Value;
	}

	private void Update()
	{
		if( _sound.pitch != Time.timeScale * _pitch )
			_sound.pitch = Time.timeScale * _pitch;

		if( _replayManager == null || !_replayManager.IsPlaying )
			return;

		if( _replayManager.ReplayTime < _blowTimeForReplay && !Renderer.enabled )
			Renderer.enabled = true;
	}

	void OnCollisionEnter( Collision collision )
	{
		// A hit with relative speed below _triggerForce (10 by default) is ignored.
		if( _isBlowed || collision.relativeVelocity.magnitude < _triggerForce )
			return;

		DoBlow( _blowDelay );
	}

	void OnDrawGizmos()
	{
		if( !_isBlowed )
			return;

		// The gizmo colour goes from green to red with the last force applied, and the sphere uses
		// the last radius.
		Gizmos.color = Color.Lerp( Color.green, Color.red, _force / _blowForce );
		Gizmos.DrawWireSphere( _pos, _radius );
	}
	#endregion
	
	
	#region Private methods

	private void DoBlow( float delay = 0 )
	{
		if( _isBlowed )
			return;

		_isBlowed = true;
		// An arrow may have blown it during the delay: its collider is off then.
		StartCoroutine( Delayed( () => { if( collider.enabled ) Blow( 0 ); }, delay ) );
	}

	private IEnumerator BlowCoroutine()
	{
		var time = 0f;
		var ti = 0f;

		_pos = transform.position;

		while( time < _blowTime )
		{
			// The radius grows linearly from 0 to _blowRadius over _blowTime; halfway through with
			// the defaults the radius is 7.5 and the force is 50.
			ti = time / _blowTime;
			_radius = Mathf.Lerp( 0, _blowRadius, ti );
			Collider[] colliders = Physics.OverlapSphere( _pos, _radius );

			for( int i = 0; i < colliders.Length; i++ )
			{
				var body = colliders[i].attachedRigidbody;

				if( body == null || body == rigidbody )
					continue;

				_force = Mathf.Lerp( _blowForce, 0, ti );
				// The force falls linearly from _blowForce to zero as the sphere grows, and a body
				// is pushed again on every step it stays inside.
				body.AddExplosionForce( _force, _pos, _radius, 0.25f, ForceMode.Impulse );

				var bomb = body.GetComponent<Bomb>();

				// Another bomb is set off only if 40% of the current force reaches its trigger
				// threshold: with the defaults that means a force of at least 25, which holds for
				// the first 75% of the blast.
				if( bomb != null && !bomb._isBlowed && _force * 0.4f >= bomb._triggerForce )
				{
					// A short random delay staggers the chained explosions.
					bomb.DoBlow( Random.Range( 0.08f, 0.12f ) );
				}
				else
				{
					var part = body.GetComponent<DollPart>();

					if( part == null )
						continue;

					// Bombs that are set off get no damage call here; other bodies with a DollPart
					// take half the current force as damage.
					part.Damage( (int)( _force * 0.5f ), new[] { part.transform.position }, 1f );
				}
			}

			// Time advances by the fixed step on each physics tick, so the blast lasts about
			// _blowTime of fixed-update time.
			time += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		// Waits for the particle duration before destroying, so the effect is not cut off.
		yield return new WaitForSeconds( _blowParticles != null ? _blowParticles.duration : 0 );
		Destroy( gameObject );
	}

	private IEnumerator Delayed( Action action, float delay )
	{
		yield return new WaitForSeconds( delay );
		action();
	}
	#endregion
}
