/*
 * Drives hazards through built scenes and checks renderers, sounds, bodies, particles and score:
 * bomb blasts and chains, arrows that stick or blow bombs, a bouncy pusher, a kept spin and dust
 * from hard landings. The helpers add components and set private fields by name, and Hit sends an
 * OnCollisionEnter carrying a speed along x. Several tests record with the game's ReplayManager
 * and then play the recording back, checking that sounds, dust or blasts happen again.
 */
using ReplaySystem;
using UnityEngine;
using Xunit;

public class HazardTests : SceneTest
{
	private Game _game;
	private Bomb _bomb;
	private DollPart _doll;

	/// <summary>
	/// fields alternates names and values, and each pair is set on the new component through
	/// Host.SetField, in order.
	/// </summary>
	private static T With<T>(Component on, params object[] fields) where T : Component
	{
		T component = on.gameObject.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
			Host.SetField(component, (string)fields[i], fields[i + 1]);
		return component;
	}

	// A body at x with a sphere collider and T.
	private static T At<T>(string name, float x, params object[] fields) where T : Component
	{
		var body = Add<Rigidbody>(name);
		body.transform.position = new Vector3(x, 0, 0);
		With<SphereCollider>(body);
		return With<T>(body, fields);
	}

	private static Bomb AddBomb(string name, float x)
	{
		// Each bomb waits 0.1 s after being set off, counts as TNT, and gets its own sound and
		// blast particles on its body.
		var bomb = At<Bomb>(name, x, "_blowDelay", 0.1f, "_isTNT", true);
		Host.SetField(bomb, "_sound", With<AudioSource>(bomb));
		Host.SetField(bomb, "_blowParticles", With<ParticleSystem>(bomb));
		return bomb;
	}

	private static void Hit(Component target, Component other, float speed)
	{
		target.gameObject.SendMessage("OnCollisionEnter", new Collision(other.gameObject, new Vector3(speed, 0, 0), Vector3.one, Vector3.one, Vector3.one, Vector3.one));
	}

	[Fact]
	public void HardHitBlowsBombAfterDelay()
	{
		CameraFollow camera = null;
		Bomb next = null;
		Host.Build(() => {
			_game = AddGame(GoalType.TNT);
			camera = Add<CameraFollow>("Camera");
			_bomb = AddBomb("Bomb", 0);
			next = AddBomb("Next", 2);
			_doll = At<DollPart>("Doll", -2);
		});
		_game.ReplayManager.StartRecording();
		// Speed 9 must stay below the threshold: had it set the bomb off, the 0.1 s delay would
		// end within the 0.2 s run and the renderer check below would fail.
		Hit(_bomb, _doll, 9);
		Host.Run(0.2f);
		Hit(_bomb, _doll, 10);
		Host.Run(0.08f);
		Assert.True(_bomb.Renderer.enabled);
		// One more frame carries the 0.08 s past the 0.1 s delay.
		Host.Frame();
		Assert.False(_bomb.Renderer.enabled);
		Assert.Equal(1, _bomb.GetComponent<AudioSource>().PlayCount);
		Assert.NotEqual(Vector3.zero, camera.transform.position);
		Assert.Equal(1f, App.UserData.GoalValue.Value);
		Host.Run(1);
		Assert.False(next.Renderer.enabled);
		Assert.True(_doll.rigidbody.velocity.x < 0);
		// half the force 80, 60, 40, 20 of the growing blast
		Assert.Equal(100, _game.ScorePanel.Score);
		Host.Reset();
		// The rebuilt scene's bomb blows without a hit, so the recording made above outlives
		// Host.Reset; a second Play shows it whole again at the next frame.
		ReplayManager replay = null;
		Host.Build(() => {
			replay = Add<ReplayManager>("Replay");
			Add<CameraFollow>("Camera");
			_bomb = AddBomb("Bomb", 0);
		});
		replay.Play();
		Host.Run(1);
		Assert.False(_bomb.Renderer.enabled);
		replay.Play();
		Host.Frame();
		Assert.True(_bomb.Renderer.enabled);
	}

	[Fact]
	public void ArrowsStickDamageOrBlowBombs()
	{
		Collider saw = null, trigger = null;
		ArrowsLauncher launcher = null;
		Host.Build(() => {
			_game = AddGame();
			Add<CameraFollow>("Camera");
			_bomb = AddBomb("Bomb", 0);
			_doll = At<DollPart>("Doll", -2);
			saw = At<Saw>("Saw", 2).collider;
			trigger = Add<BoxCollider>("Trigger");
			trigger.isTrigger = true;
			var sound = Add<AudioSource>("arrow");
			sound.gameObject.layer = 8;
			With<BoxCollider>(sound);
			launcher = Add<ArrowsLauncher>("Launcher", null, "_arrowPrefab", Host.Prefab(With<Arrow>(sound, "_shootSound", sound, "_hitSound", sound)),
				"_arrowsCount", 2, "_arrowsDelay", 0.1f, "_spawnZone", new Vector2());
			launcher.transform.position = new Vector3(0, 10, 0);
		});
		Host.Frame();
		_game.ReplayManager.StartRecording();
		launcher.gameObject.SendMessage("OnTriggerEnter", _doll.collider);
		Arrow[] arrows = launcher.GetComponentsInChildren<Arrow>();
		AudioSource first = arrows[0].GetComponent<AudioSource>(), second = arrows[1].GetComponent<AudioSource>();
		Host.Run(0.12f);
		Assert.Equal(1, first.PlayCount);
		Assert.Equal(0, second.PlayCount);
		// Of these four, only the doll leaves a trace: the joint goes to it, and the play count
		// rises by just one, the hit sound.
		foreach (Collider other in new[] { saw, trigger, arrows[1].collider, _doll.collider })
			arrows[0].gameObject.SendMessage("OnTriggerEnter", other);
		Assert.Equal(_doll.rigidbody, arrows[0].GetComponent<FixedJoint>().connectedBody);
		Assert.True(_doll.rigidbody.velocity.x < 0);
		Assert.Equal(200, _game.ScorePanel.Score);
		Assert.Equal(2, first.PlayCount);
		Host.Run(0.1f);
		// The second arrow sets the bomb off at once and, unlike with the doll, does not stick.
		arrows[1].gameObject.SendMessage("OnTriggerEnter", _bomb.collider);
		Assert.False(_bomb.Renderer.enabled);
		Assert.Null(arrows[1].GetComponent<FixedJoint>());
		_game.ReplayManager.Play();
		Host.Run(0.5f);
		// Playback plays each arrow's sounds again, doubling both counts.
		Assert.Equal(4, first.PlayCount);
		Assert.Equal(2, second.PlayCount);
	}

	[Fact]
	public void BouncyPushesBodyAway()
	{
		var bouncy = Add<Bouncy>("Bouncy");
		var ball = Add<Rigidbody>("Ball");
		// Even a contact at zero speed sets off the push.
		Hit(bouncy, ball, 0);
		Host.Run(0.2f);
		// 3000 * 0.02 s * (1 + 0.8 + 0.6 + 0.4 + 0.2)
		Assert.Equal(180, ball.velocity.x, 3);
	}

	[Fact]
	public void AngularVelocityKeepsSpin()
	{
		var body = Add<AngularVelocity>("Spinner", null, "_velocity", 3).rigidbody;
		Host.Frame();
		// The field's value becomes the spin about z after one frame.
		Assert.Equal(3, body.angularVelocity.z);
	}

	[Fact]
	public void HardImpactOnGroundRaisesDust()
	{
		ParticleSystem dust = null;
		Ground ground = null;
		Rigidbody rock = null;
		Host.Build(() => {
			_game = AddGame();
			dust = AddParticles("Dust")[0];
			ground = Add<Ground>("Ground");
			rock = Add<Rigidbody>("Rock");
			_bomb = AddBomb("Bomb", 0);
			rock.mass = _bomb.rigidbody.mass = 4;
		});
		Host.Frame();
		_game.ReplayManager.StartRecording();
		// Speed 25 is too weak to raise any dust.
		Hit(ground, rock, 25);
		Assert.Equal(0, dust.EmitCount);
		// 40 * (1 + 4 * 0.75) / 200 = 0.8: 8 particles at each of 3 contacts, a tenth of it for a bomb
		Hit(ground, rock, 40);
		Hit(ground, _bomb, 40);
		// 24 from the rock's three contacts and 3 from the bomb's.
		Assert.Equal(27, dust.EmitCount);
		// Playback emits the same 27 again.
		_game.ReplayManager.Play();
		Assert.Equal(54, dust.EmitCount);
	}
}
