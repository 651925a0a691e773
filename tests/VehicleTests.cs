/*
 * Exercises a vehicle's motor setup, start push, engine audio, crash scoring, wheel blur and dust,
 * and the replay of crash effects. Car builds a level Game with a vehicle-parts goal, crash and
 * wheel dust particles, and a car whose wheels are hinged to one body. It stores these in the
 * shared fields the tests read. Tests break joints through Host.BreakJoint and send collisions by
 * message, then assert on score, goal value, particles and audio.
 */
using UnityEngine;
using Xunit;

public class VehicleTests : SceneTest
{
	private Vehicle _car;
	private VehiclePart _body;
	private EngineAudio _engine;
	private Game _game;
	private ParticleSystem[] _fx;

	// A level with a car of a body and wheels of these torque coefficients.
	private VehicleWheel[] Car(params float[] coefficients)
	{
		var wheels = new VehicleWheel[coefficients.Length];
		Host.Build(() => {
			// A VehicleParts goal counts broken parts, so one break sets GoalValue to 1.
			_game = AddGame(GoalType.VehicleParts);
			_fx = AddParticles("Crash", "wheeldust");
			_car = Add<Vehicle>("Car", null, "_engineAudio", _engine = Add<EngineAudio>("Engine"));
			_body = Add<VehiclePart>("Body", _car);
			for (int i = 0; i < wheels.Length; i++) {
				// A torque coefficient of 0 leaves a wheel unpowered.
				wheels[i] = Add<VehicleWheel>("Wheel" + i, _car, "_torqueCoefficient", coefficients[i]);
				wheels[i].GetComponent<HingeJoint>().connectedBody = _body.rigidbody;
			}
		});
		return wheels;
	}

	[Fact]
	public void StartSimulatePowersDrivenWheelsAndPushes()
	{
		VehicleWheel[] wheels = Car(1, 0);
		// StartSimulate must make the kinematic body dynamic.
		_body.rigidbody.isKinematic = true;
		Host.SetField(_car, "_pushBody", _body.rigidbody);
		Host.SetField(_car, "_pushBodyForce", new Vector2(100, 0));
		_car.StartSimulate(0.5f);
		Assert.False(_body.rigidbody.isKinematic);
		// lerp(20 / 4, 20, 0.5) = 12.5, jittered by 10%
		Assert.InRange(wheels[0].HingeJoint.motor.force, 11.25f, 13.75f);
		// Every driven wheel's motor aims at -6000.
		Assert.Equal(-6000, wheels[0].HingeJoint.motor.targetVelocity);
		Assert.False(wheels[1].HingeJoint.useMotor);
		Host.Run(0.2f);
		// 100 * 0.5 * 0.02 s * (1 + 0.9 + ... + 0.1)
		Assert.Equal(5.5f, _body.rigidbody.velocity.x, 3);
		// Breaking the unpowered wheel's hinge counts as one broken part.
		Host.BreakJoint(wheels[1].HingeJoint, 1);
		Assert.Equal(1, _car.GetBrokenPartsCount());
	}

	[Fact]
	public void PartBreakCrashesScoresAndReplays()
	{
		RandomAudio audio = null;
		VehiclePart door = null;
		Host.Build(() => {
			// A car with no wheels; the door's fixed joint to the body is what breaks.
			Car();
			audio = Add<RandomAudio>("Audio", null, "_clips", new[] { new AudioClip() });
			door = Add<VehiclePart>("Door", _car, "_crashAudio", audio);
			// Door at x 2 and body at 0 put the crash particles midway, at x 1.
			door.transform.position = new Vector3(2, 0, 0);
			door.rigidbody.mass = 4;
			door.gameObject.AddComponent<FixedJoint>().connectedBody = _body.rigidbody;
		});
		// One frame passes before recording starts.
		Host.Frame();
		_game.ReplayManager.StartRecording();
		Host.BreakJoint(door.GetComponent<Joint>(), 1.2e9f);
		ParticleSystem crash = _fx[0];
		// (120 - 110) * 2 + 4 * 0.25 = 21
		Assert.Equal(2100, _game.ScorePanel.Score);
		Assert.Equal(1f, App.UserData.GoalValue.Value);
		// The door's RandomAudio plays its clip once on the break.
		Assert.Equal(1, audio.GetComponent<AudioSource>().PlayCount);
		// 10 particles times 21 clamped to 5, midway to the body
		Assert.Equal(50, crash.EmitCount);
		Assert.Equal(new Vector3(1, 0, 0), crash.transform.position);
		// The crash particles are moved away, so playback must put them back at x 1 and emit
		// another 50.
		crash.transform.position = Vector3.zero;
		_game.ReplayManager.Play();
		Assert.Equal(100, crash.EmitCount);
		Assert.Equal(new Vector3(1, 0, 0), crash.transform.position);
	}

	[Fact]
	public void EngineFollowsSlowestDrivenWheel()
	{
		VehicleWheel[] wheels = Car(1, 1, 0);
		_car.StartSimulate(1);
		wheels[0].rigidbody.angularVelocity = new Vector3(0, 0, -20);
		wheels[1].rigidbody.angularVelocity = new Vector3(0, 0, -80);
		Host.Frame();
		// -20 * 60 / -6000; the unpowered wheel standing still is left out
		Assert.Equal(0.2f, _car.EngineAudioValue, 4);
		// With the slowest driven wheel gone, the next one gives -80 * 60 / -6000 = 0.8.
		Host.BreakJoint(wheels[0].HingeJoint, 1);
		Host.Frame();
		Assert.Equal(0.8f, _car.EngineAudioValue, 4);
		// Once no driven wheel is left, the engine is muted within 0.04 s.
		Host.BreakJoint(wheels[1].HingeJoint, 1);
		Host.Run(0.04f);
		Assert.True(_engine.IsMuted);
	}

	[Fact]
	public void WheelBlursAndDustsWhenSlipping()
	{
		Ground ground = null;
		VehicleWheel[] wheels = null;
		SpriteRenderer normal = null, blured = null;
		Host.Build(() => {
			ground = Add<Ground>("Ground");
			wheels = Car(1);
			Host.SetField(wheels[0], "_normal", normal = Add<SpriteRenderer>("Normal", wheels[0]));
			Host.SetField(wheels[0], "_blured", blured = Add<SpriteRenderer>("Blured", wheels[0]));
		});
		// At 7.5 rad/s, the normal sprite is half faded and the blurred one is fully shown.
		wheels[0].rigidbody.angularVelocity = new Vector3(0, 0, -7.5f);
		Host.Frame();
		// 7.5 is 1.5 times half the blur speed 10
		Assert.Equal(0.5f, normal.color.a, 3);
		Assert.Equal(1f, blured.color.a, 3);
		_game.ReplayManager.StartRecording();
		var hit = new Collision(ground.gameObject, new Vector3(9, 0, 0), Vector3.one);
		// grip 0: (9 + mass 1) / 20 = 0.5
		wheels[0].gameObject.SendMessage("OnCollisionStay", hit);
		// Dust emitted for grip 0.5 on the ground contact.
		Assert.Equal(5, _fx[1].EmitCount);
		// grip 3 / (7.5 * 0.5) = 0.8
		wheels[0].rigidbody.velocity = new Vector3(3, 0, 0);
		wheels[0].gameObject.SendMessage("OnCollisionStay", hit);
		_game.ReplayManager.Play();
		// The count of 10 comes after playback of the recorded contacts.
		Assert.Equal(10, _fx[1].EmitCount);
	}
}
