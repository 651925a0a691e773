/*
 * When recording starts, adds a replay curve for the vehicle's engine audio value, keyed by the
 * object's path, the Vehicle type and the field name _engineAudioValue and sampled through the
 * public getter.
 */
using UnityEngine;
using ReplaySystem.Models;
using ReplaySystem;

[RequireComponent(typeof(Vehicle))]
public class VehicleReplayElement : BaseReplayElement
{
	private Vehicle _vehicle;
	protected override void Awake ()
	{
		base.Awake ();
		_vehicle = GetComponent<Vehicle> ();
	}

	public override void PrepareToRecord ()
	{
		base.PrepareToRecord ();
		string path = ReplayManager.GetGameObjectPath (transform);
		AddCurve (new ReplayCurve (path, typeof(Vehicle), "_engineAudioValue", delegate() {
			return _vehicle.EngineAudioValue;
		}));
	}
}
