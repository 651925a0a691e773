/*
 * Runs a physics vehicle made of breakable parts and wheels and derives an engine sound level from
 * its wheels. Awake loads the vehicle's doll poses and links every child VehiclePart back to this
 * object; StartSimulate then unfreezes the parts, powers the wheels and gives an optional push.
 * From then on Update turns the slowest unbroken powered wheel into the audio value each frame,
 * which stays at -1 once every powered wheel has broken.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Vehicle : BaseShopElement
{
	private DollPose[] _poses;

	public DollPose[] Poses { get { return this._poses; } }

	[SerializeField] private string _crashParticleName = "Crash";
	private List<VehicleWheel> _torquedWheels = new List<VehicleWheel> ();

	private List<VehicleWheel> _notBrokenTorquedWheels = new List<VehicleWheel> ();
	private bool _engineBroken;
	private List<VehiclePart> _parts = new List<VehiclePart>();

	[SerializeField, Space(10f)] private int _speed = 100;
	[SerializeField] private int _maxTorque = 20;
	[SerializeField] private int _addDollHoldersBreakForce = 0;
	public int AddDollHoldersBreakForce { get { return this._addDollHoldersBreakForce; } }
	[SerializeField] private Rigidbody _pushBody;
	[SerializeField] private Vector2 _pushBodyForce;
	[SerializeField] private float _dollPoseStrength = 1f;
	public float DollPoseStrength { get { return this._dollPoseStrength; } }
	public string CrashParticleName { get { return _crashParticleName; } }
	[SerializeField] private EngineAudio _engineAudio;
	[SerializeField, Range(-1f, 1f), Space (10f)] private float _engineAudioValue;
	public float EngineAudioValue { get { return this._engineAudioValue; } }
	private void Awake ()
	{
		// Poses come from a Resources folder named after the object with any (Clone) suffix
		// removed, so spawned copies load the same set.
		_poses = Resources.LoadAll<DollPose> ("Poses/" + name.Replace ("(Clone)",string.Empty) + "/");
		// Wheels are VehicleParts too, so they are linked here and counted by GetBrokenPartsCount.
		VehiclePart[] parts = GetComponentsInChildren<VehiclePart>();
		for (int i = 0; i < parts.Length; i++) {
			parts [i].Vehicle = this;
			_parts.Add (parts [i]);
		}
	}

	private void Update ()
	{
		if (_engineAudio == null)
			return;
		_engineAudio.Value = _engineAudioValue;
		if (_engineAudioValue < 0f && !_engineAudio.IsMuted) {
			_engineAudio.IsMuted = true;
		} else if (_engineAudioValue >= 0f && _engineAudio.IsMuted) {
			_engineAudio.IsMuted = false;
		}
		if (_engineBroken || _torquedWheels.Count == 0)
			return;
		// Assumed broken until an unbroken powered wheel clears it; once every one is broken the
		// flag stays set and the check above ends all later recomputation.
		_engineBroken = true;
		_notBrokenTorquedWheels.Clear ();
		foreach (VehicleWheel vehicleWheel in _torquedWheels) {
			if (vehicleWheel.IsBroken) {
				continue;
			}
			_notBrokenTorquedWheels.Add (vehicleWheel);
			_engineBroken = false;
		}
		if (_engineBroken) {
			_engineAudioValue = -1f;
			return;
		}
		// Sorting is descending, so index 0 has the greatest angular speed: the slowest going forward.
		_notBrokenTorquedWheels.Sort ((wheel1,wheel2)=>{
			return wheel2.AngularSpeed.CompareTo(wheel1.AngularSpeed);
		});
		VehicleWheel slowestWheel = _notBrokenTorquedWheels [0];
		// Ratio to the motor target: a speed of 100 gives a target of -6000 in VehicleWheel.Init,
		// so a spin of -50 yields -3000 / -6000 = 0.5; a wheel turning backward gives a negative
		// value, which mutes the audio next frame.
		_engineAudioValue = (slowestWheel.AngularSpeed * 60f) / slowestWheel.HingeJoint.motor.targetVelocity;
	}

	public void StartSimulate (float amount)
	{
		for (int i = 0; i < _parts.Count; i++) {
			_parts [i].rigidbody.isKinematic = false;
		}
        VehicleWheel[] wheels = GetComponentsInChildren<VehicleWheel>();
        for (int i = 0; i < wheels.Length; i++) {
            // Torque rises from a quarter of _maxTorque to all of it with amount, then varies by
            // 10% either way: _maxTorque 20 and amount 0.5 give 12.5, so 11.25 to 13.75.
            wheels[i].Init (UnityEngine.Random.Range (0.9f, 1.1f) * Mathf.Lerp (_maxTorque * 0.25f, _maxTorque, amount), _speed);
            if (wheels [i].HingeJoint.useMotor) {
				_torquedWheels.Add (wheels [i]);
			}
        }
		if (_pushBody == null)
			return;
		_pushBody.isKinematic = false;
		StartCoroutine(Push(_pushBodyForce * amount, 10));
    }

	public int GetBrokenPartsCount()
	{
		int count = 0;
		foreach (VehiclePart part in _parts) {
			if (part.IsBroken) {
				count++;
			}
		}

		return count;
	}

	private IEnumerator Push(Vector3 force,int frames)
	{
		int i = 0;
		while (i < frames) {
			// The push fades linearly over the physics steps: step 0 gets the full force, step 9
			// of 10 a tenth of it.
			_pushBody.AddForce(force*Mathf.Lerp(1f, 0f, (float)i/frames));
			yield return new WaitForFixedUpdate();
			i++;
		}
	} 
}
