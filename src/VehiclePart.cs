/*
 * A breakable vehicle piece: when its joint snaps it emits a crash effect, awards score, advances
 * a vehicle-parts goal, plays crash audio and records a replay event, and ShowCrash replays that
 * effect from the recorded string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VehiclePart : GroundDedector
{
	protected string _path;
	public Vehicle Vehicle { get; set; }
	public bool IsBroken { get; private set;}
	private Vector3 _breakPosition;

	[SerializeField] private RandomAudio _crashAudio;

	protected override void Awake ()
	{
		base.Awake ();
		Joint joint = GetComponent<Joint> ();
		if (joint == null)
			return;
		// Half the offset to the connected body, so crash effects appear midway along the joint;
		// with no joint it stays zero and they appear at the part itself.
		_breakPosition = (joint.connectedBody.transform.position - transform.position) * 0.5f;
	}

	private void Start ()
	{
		_path = ReplaySystem.ReplayManager.GetGameObjectPath (transform);
	}

    private void OnJointBreak(float breakForce)
    {
		IsBroken = true;
		// Only force above 110 million adds to the size: a break force of 1.2e9 and a mass of 4
		// give (120 - 110) × 2 + 1 = 21, which scores 2100.
		float scale = Mathf.Clamp (breakForce / 10000000f - 110f, 0, float.MaxValue) * 2f + rigidbody.mass*0.25f;
		Vector3 position = transform.position + _breakPosition;
		ParticleElement particle = ParticlesManager.Get(Vehicle.CrashParticleName);
		if (particle != null)
			particle.Emit (position, 0f, scale);
		if (Game.Instanse != null)
			Game.Instanse.ScorePanel.AddScore(Mathf.RoundToInt(scale*100f), ScoreType.VehicleBreak);
		if (Game.Instanse != null && Game.Instanse.Goal != null) {
			if(Game.Instanse.Goal.Type == GoalType.VehicleParts)
			{
				App.UserData.GoalValue.Add(1f);
			}
		}
		if(_crashAudio!=null)
			_crashAudio.Play(scale*0.125f);
		// Built as scale_x;y;z, the layout ShowCrash splits apart again.
		string parameters = scale.ToString();
		parameters += "_" + position.x + ";" + position.y + ";" + position.z;
		if (Game.Instanse!=null && Game.Instanse.ReplayManager.IsRecording)
			Game.Instanse.ReplayManager.AddEvent (_path, "ShowCrash",parameters);
	}

	public void ShowCrash(string parameters)
	{
		ParticleElement particle = ParticlesManager.Get(Vehicle.CrashParticleName);
		if (particle == null)
			return;
		string[] splittedParameters = parameters.Split ('_');
		float scale = float.Parse (splittedParameters [0]);
		string[] splittedPosition = splittedParameters [1].Split (';');
		Vector3 position = new Vector3(float.Parse (splittedPosition [0]),float.Parse (splittedPosition [1]),float.Parse (splittedPosition [2]));
		particle.Emit (position, 0f, scale);
	}
}
