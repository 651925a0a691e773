/*
 * A vehicle wheel that can be motor-driven, fades from a sharp to a blurred sprite as it spins,
 * and throws dust while slipping on ground. Vehicle.StartSimulate calls Init to set the hinge
 * motor; Grip compares ground speed with rolling speed, and OnCollisionStay uses it to decide on
 * dust, which it also records for ShowDust to replay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SphereCollider),typeof(HingeJoint))]
public class VehicleWheel : VehiclePart
{
	private Rigidbody _rigidbody;
	private SphereCollider _sphereCollider;
	public HingeJoint HingeJoint { get; private set; }
    [SerializeField] [Range(0f, 1f)] private float _torqueCoefficient;
	public float TorqueCoefficient { get { return this._torqueCoefficient; } }
    [SerializeField] private int _blurSpeed = 10;
     
    [SerializeField] private SpriteRenderer _normal;
    [SerializeField] private SpriteRenderer _blured;
	private Color _normalColor;
	private Color _normalColorAlpha;
	private Color _bluredColor;
	private Color _bluredColorAlpha;
    /// <summary>
    /// Cached spin, updated only while the body is not kinematic; the kept value still drives the
    /// blur otherwise.
    /// </summary>
    [SerializeField,Space(10f)] private float _angularSpeed;
	public float AngularSpeed { get { return _rigidbody.angularVelocity.z; } }
	[SerializeField] private string _particleName = "wheeldust";

	protected override void Awake ()
	{
		base.Awake ();
		_rigidbody = rigidbody;
		_sphereCollider = GetComponent<SphereCollider> ();
		HingeJoint = GetComponent<HingeJoint> ();
        if (_normal == null || _blured == null)
            return;
        _normalColor = _normal.color;
        _normalColorAlpha = _normalColor;
        _normalColorAlpha.a = 0f;
		_bluredColor = _blured.color;
		_bluredColorAlpha = _bluredColor;
		_bluredColorAlpha.a = 0f;
	}

	private void Update ()
    {
        if (_normal == null || _blured == null)
            return;
		if (!_rigidbody.isKinematic) {
			_angularSpeed = AngularSpeed;
		}
		// With _blurSpeed 10 the divisor is 5: a spin of 2.5 half-shows the blurred sprite, 5
		// shows it fully, 7.5 half-fades the sharp one and 10 hides it, as Color.Lerp clamps its
		// factor to 0..1.
		float part = Mathf.Abs (_angularSpeed) / (_blurSpeed * 0.5f);
		_normal.color = Color.Lerp (_normalColor, _normalColorAlpha, part - 1f);
		_blured.color = Color.Lerp (_bluredColorAlpha, _bluredColor, part);
	}

	/// <summary>
	/// Ground speed over rolling speed, so 1 means rolling without slip and lower means spinning:
	/// velocity 2, spin 10 and radius 0.5 give 0.4.
	/// </summary>
	public float Grip { get { return _rigidbody.velocity.magnitude / Mathf.Abs (AngularSpeed * _sphereCollider.radius); } }

	private void OnCollisionStay (Collision collision)
	{
		if (_torqueCoefficient <= 0f)
			return;
		if (collision.contacts.Length == 0)
			return;
		float grip = Grip;
		if (grip > 0.95f)
			return;
		Ground ground = collision.gameObject.GetComponent<Ground> ();
		if (ground == null)
			return;
		int magnitude = (int)collision.relativeVelocity.magnitude;
		ParticleElement particle = ParticlesManager.Get(_particleName);
		if (particle == null)
			return;
		// Only grip below 0.8 makes dust: magnitude 7, mass 3 and grip 0.5 give (7 + 3) × 0.5 / 20
		// = 0.25.
		if (grip >= 0.8f)
			return;
		float scale = (magnitude+_rigidbody.mass)*(1f-grip) / 20f;
		particle.Emit (collision.contacts[0].point, 0f, scale);
		string parameters = scale.ToString ();
		parameters += "_" + collision.contacts[0].point.x + ";" + collision.contacts[0].point.y + ";" + collision.contacts[0].point.z;
		if (Game.Instanse!=null && Game.Instanse.ReplayManager.IsRecording)
			Game.Instanse.ReplayManager.AddEvent (_path, "ShowDust",parameters);
	}

	public void ShowDust(string parameters)
	{
		ParticleElement particle = ParticlesManager.Get(_particleName);
		if (particle == null)
			return;
		string[] splittedParameters = parameters.Split ('_');
		float scale = float.Parse (splittedParameters [0]);
		string[] splittedPosition = splittedParameters [1].Split (';');
		Vector3 position = new Vector3(float.Parse (splittedPosition [0]),float.Parse (splittedPosition [1]),float.Parse (splittedPosition [2]));
		particle.Emit (position, 0f, scale);
	}

	public void Init(float torque,float speed)
	{
		if (_torqueCoefficient <= 0f)
			return;
		HingeJoint.useMotor = true;
		// A speed of 100 gives a target of -6000; freeSpin lets the motor speed the wheel up but
		// never brake it.
		HingeJoint.motor = new JointMotor{ force = torque*_torqueCoefficient, targetVelocity = -speed*60f,freeSpin = true };
    }
}
