/*
 * Checks that a level's prop placeholders react to clicks and timed visibility, that its spawners
 * can repeat a spawn from stored ids, and that a recorded vehicle run replays in a scene without a
 * Game. Scene fills the shared fields, and the Replay scene is registered with the same builder.
 * After LoadLevel, those fields refer to the playback objects, and the asserts compare them
 * against values captured during recording.
 */
using ReplaySystem;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	private ReplayManager _replay;
	private Vehicle _vehicle;
	private VehicleWheel _wheel;
	private Bomb _bomb;
	private Ground _ground;
	private ParticleSystem[] _fx;

	[Fact]
	public void PlaceholdersAndSpawners()
	{
		Level level = null;
		PropPlaceholder place = null, clicked = null;
		// Two prefabs, so Level.SpawnIds can pick either by index.
		GameObject[] prefabs = { Host.Prefab(new GameObject("A")), Host.Prefab(new GameObject("B")) };
		Host.Build(() =>
		{
			level = Add<Level>("Level");
			// The Prop child's scale is checked after showing, where it must be back at 1.
			Add<Transform>("Prop", place = Add<PropPlaceholder>("Place", level));
			Add<Spawner>("Spawner", level, "_prefabs", prefabs);
		});
		level.PropPlaceholderClick += p => clicked = p;
		// A simulated mouse click must reach PropPlaceholderClick subscribers with this same
		// placeholder.
		place.gameObject.SendMessage("OnMouseUpAsButton");
		Assert.Same(place, clicked);
		level.SetPropPlaceholdersVisibility(false);
		// Hiding is animated, so the placeholder only turns inactive once time has run.
		Host.Run(0.4f);
		Assert.False(place.gameObject.activeSelf);
		level.SetPropPlaceholdersVisibility(true);
		Host.Run(0.52f);
		Assert.True(place.gameObject.activeSelf && place.transform.GetChild(0).localScale.x == 1);
		level.Spawn();
		// SpawnForReplay is fed the ids Spawn stored, so the spawner's second child must share the
		// first child's prefab name.
		level.SpawnForReplay(Level.SpawnIds);
		Transform spawner = level.Spawners[0].transform;
		Assert.Equal(prefabs[Level.SpawnIds[0][0]].name + "(Clone)", spawner.GetChild(0).name);
		Assert.Equal(spawner.GetChild(0).name, spawner.GetChild(1).name);
	}

	[Fact]
	public void RecordedRunPlaysBackWithoutGame()
	{
		Host.RegisterScene("Replay", () => Scene(false));
		Host.Build(() => Scene(true));
		_vehicle.StartSimulate(1);
		_wheel.rigidbody.angularVelocity = new Vector3(0, 0, -10);
		_wheel.rigidbody.velocity = new Vector3(2.5f, 0, 0);
		_replay.StartRecording();
		Host.Run(0.1f);
		// The ground hit and bomb hit happen while recording, so playback must reproduce their
		// dust, blast and hidden bomb.
		_ground.gameObject.SendMessage("OnCollisionEnter", new Collision(_wheel.gameObject, new Vector3(30, 0), Vector3.zero));
		_bomb.gameObject.SendMessage("OnCollisionEnter", new Collision(_ground.gameObject, new Vector3(20, 0)));
		// Breaking the wheel's hinge is also recorded; its replay drives the engine value to -1
		// later.
		Host.BreakJoint(_wheel.HingeJoint, 1e9f);
		Host.Run(0.1f);
		// The live end position, which playback must reach again.
		float endX = _wheel.transform.position.x;
		_replay.StopRecording();
		Application.LoadLevel("Replay");
		_replay.Play();
		// Played with another frame step than recorded: half way between the keys 0° and -11.46°, the short way.
		Host.Run(0.01f, 0.01f);
		// -5.73° reads back from eulerAngles as 360 - 5.73 = 354.27.
		Assert.Equal(354.27f, _wheel.transform.eulerAngles.z, 2);
		Host.Run(0.05f, 0.01f);
		Assert.Equal(-10, Host.GetField<float>(_wheel, "_angularSpeed"), 3);
		// -10 rad/s against the motor's -6000
		Assert.Equal(0.1f, _vehicle.EngineAudioValue, 3);
		// Before the recorded hits are reached, no effects have fired and the bomb is still drawn.
		Assert.True(_fx[0].EmitCount + _fx[1].EmitCount == 0 && _bomb.Renderer.enabled);
		Host.Run(0.2f, 0.01f);
		Assert.Equal(-1, _vehicle.EngineAudioValue, 3);
		Assert.True(_fx[0].EmitCount > 0 && _fx[1].EmitCount > 0 && !_bomb.Renderer.enabled);
		Assert.Equal(endX, _wheel.transform.position.x, 3);
	}

	private void Scene(bool game)
	{
		_fx = AddParticles("Crash", "dust");
		// The game scene takes its ReplayManager from the Game, while the replay scene has a
		// standalone one.
		_replay = game ? AddGame().ReplayManager : Add<ReplayManager>("Replay");
		Add<CameraFollow>("Camera");
		_ground = Add<Ground>("Ground");
		_bomb = Add<Bomb>("Bomb", null, "_sound", Add<AudioSource>("Sound"), "_blowParticles", Add<ParticleSystem>("Blast"));
		_vehicle = Add<Vehicle>("Vehicle", null, "_engineAudio", Add<EngineAudio>("Engine"));
		// Replay elements on the vehicle and the wheel are what get recorded and played back.
		_vehicle.gameObject.AddComponent<VehicleReplayElement>();
		_wheel = Add<VehicleWheel>("Wheel", _vehicle, "_torqueCoefficient", 1);
		_wheel.gameObject.AddComponent<VehicleWheelReplayElement>();
		_wheel.GetComponent<HingeJoint>().connectedBody = Add<VehiclePart>("Body", _vehicle).rigidbody;
	}
}
