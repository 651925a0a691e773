/*
 * Emits a burst from a ParticleSystem at a given position and Z angle, scaling particle count,
 * lifetime, speed and size by a strength factor. Awake saves the system's starting values and
 * every Emit begins from them, so strengths do not build up across calls.
 */
using UnityEngine;

[RequireComponent( typeof( ParticleSystem ) )]
public class ParticleElement : MonoBehaviour
{
	#region Private fields

	private ParticleSystem _particle;
	private Transform _transform;

	private float _origLifeTime;
	private float _origSpeed;
	private float _origSize;

	[SerializeField]
	private int _emissionCount = 10;

	[SerializeField]
	private float _maxStrength = 5f;

	[SerializeField]
	private bool _affectCount = true;

	[SerializeField]
	private bool _affectLifeTime = true;

	[SerializeField]
	private bool _affectSpeed = true;

	[SerializeField]
	private bool _affectSize = true;
	private int _count;
	
	private float _lifeTime;
	
	private float _speed;
	
	private float _size;

	#endregion


	#region Unity handlers

	private void Awake()
	{
		_particle = particleSystem;
		_transform = transform;

		// Particles appear only through Emit.
		_particle.playOnAwake = false;

		_origLifeTime = _particle.startLifetime;
		_origSpeed = _particle.startSpeed;
		_origSize = _particle.startSize;
	}

	#endregion


	#region Public API
	
	public int EmissionCount
	{
		get { return _emissionCount; }
	}

	public void Emit( Vector3 position, float angle = 0, float strength = 1 )
	{
		_transform.position = position;
		// Only the Z rotation is set; X and Y keep their current values.
		_transform.eulerAngles = new Vector3( _transform.eulerAngles.x, _transform.eulerAngles.y, angle );

		_count = _emissionCount;
		_lifeTime = _origLifeTime;
		_speed = _origSpeed;
		_size = _origSize;

		// Strength is clamped to the range 0 to _maxStrength: with the defaults, strength 2 emits
		// 20 particles and strength 7 is treated as 5, emitting 50.
		var clampedStrength = Mathf.Clamp( strength, 0, _maxStrength );

		if( _affectCount )
			_count = Mathf.RoundToInt( _count * clampedStrength );

		if( _affectLifeTime )
			_lifeTime *= clampedStrength;

		if( _affectSpeed )
			_speed *= clampedStrength;

		if( _affectSize )
			_size *= clampedStrength;

		_particle.startLifetime = _lifeTime;
		_particle.startSpeed = _speed;
		_particle.startSize = _size;

		// When count is affected, a strength of 0 emits nothing.
		_particle.Emit( _count );
	}
	#endregion
}
