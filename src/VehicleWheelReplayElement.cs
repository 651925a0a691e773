/*
 * When recording starts, adds a replay curve for the wheel's spin, keyed by path, the VehicleWheel
 * type and the field name _angularSpeed, and sampled from the live rigidbody rather than the
 * cached field.
 */
using UnityEngine;
using ReplaySystem.Models;
using ReplaySystem;

[RequireComponent(typeof(VehicleWheel))]
public class VehicleWheelReplayElement : ReplayElement2D
{
	private VehicleWheel _vehicleWheel;
	protected override void Awake ()
	{
		base.Awake ();
		_vehicleWheel = GetComponent<VehicleWheel> ();
	}

	public override void PrepareToRecord ()
	{
		base.PrepareToRecord ();
		string path = ReplayManager.GetGameObjectPath (transform);
		AddCurve (new ReplayCurve (path, typeof(VehicleWheel), "_angularSpeed", delegate() {
			return _vehicleWheel.AngularSpeed;
		}));
	}
}
