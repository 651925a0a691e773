/*
 * Plays one scripted session end to end and prints what it sees at each step. It registers scene
 * builders with Host, then loads the menu. It buys and opens a level through the MessageBox,
 * records a run while setting velocities and sending collisions by hand, and earns coins through
 * the free-coins window. Finally it loads the replay scene and prints each change as the record
 * plays back. BuildMenu and BuildLevel make every object in code: Add creates them and Set fills
 * private serialized fields by name. The Get calls depend on the object paths these builders
 * produce.
 */
using System;
using System.IO;
using ReplaySystem;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: builds the scenes in code and plays one session as the player and the physics would.
/// </summary>
public static class Program
{
	/// <summary>
	/// Assigned only by BuildLevel(true), so step 4 can use it only after the level scene has
	/// loaded.
	/// </summary>
	private static FreeCoinsWindow _freeCoins;

	/// <summary>
	/// Index 1 is the second catalogue entry. Its price in App.LevelPrices is 100, which the 150
	/// starting coins cover.
	/// </summary>
	private static string LevelName { get { return App.LevelNames[1]; } }

	public static void Main()
	{
		// The prefs file is deleted before Host uses it, so coins and buy status saved by an
		// earlier run do not carry over.
		string prefs = Path.Combine(Path.GetTempPath(), "example-prefs.txt");
		File.Delete(prefs);
		Host.PrefsPath = prefs;
		// Fixes the starting balance that the menu, the purchase and the free-coins step are
		// measured against.
		App.UserData.Coins.SetAndSave(150);
		Host.RegisterScene("Menu", BuildMenu);
		Host.RegisterScene(LevelName, () => BuildLevel(true));
		// The replay scene is the level built again without its Game and windows, at the same
		// object paths the record refers to.
		Host.RegisterScene(LevelName + "Replay", () => BuildLevel(false));

		// 1. The menu lists the levels.
		Application.LoadLevel("Menu");
		Host.Frame();
		var elements = Find<LevelSelectPanel>().GetComponentsInChildren<ScrollElement>();
		Print("Menu: coins ", App.UserData.Coins.Value);
		foreach (ScrollElement e in elements)
			Print("  ", e.Text, ": price ", e.Price, ", locked ", e.IsLocked, ", affordable ", e.IsEnoughMoney);

		// 2. A locked level is bought through the MessageBox, then opened.
		var button = elements[1].GetComponent<Button>();
		// The level is still locked, so this click is expected to raise the dialog whose text and
		// OK button are read next by the paths BuildMenu wired.
		button.onClick.Invoke();
		Print("Dialog: ", Get<Text>("/MessageBox/Text").text);
		// OK hides the box first, then hands its text to the config's OkAction.
		Get<Button>("/MessageBox/Ok").onClick.Invoke();
		Print("Bought: coins ", App.UserData.Coins.Value, ", locked ", elements[1].IsLocked, ", saved ", App.UserData.GetItemBuyStatus(LevelName));
		// Taken before the level loads; MusicManager keeps its object across scene loads, so the
		// same source can be read afterwards.
		var music = Find<MusicManager>().GetComponent<AudioSource>();
		button.onClick.Invoke();
		// Two samples, at 0.3 s and after a further 1 s, show the loading screen and the music
		// volume part-way through the change and after it.
		Host.Run(0.3f);
		Print("Loaded ", Application.loadedLevelName, ", loading shown ", Loading.IsVisible, ", music volume ", F(music.volume));
		Host.Run(1f);
		Print("Loading shown ", Loading.IsVisible, ", music volume ", F(music.volume));

		// 3. The run: recording, spawn, the vehicle starts; the host delivers the physics.
		Game game = Game.Instanse;
		var level = Find<Level>();
		var cart = Find<Vehicle>();
		var body = Get<VehiclePart>("/Cart/Body");
		VehicleWheel back = Get<VehicleWheel>("/Cart/WheelBack"), front = Get<VehicleWheel>("/Cart/WheelFront");
		var ground = Find<Ground>().gameObject;
		var bomb = Find<Bomb>();
		// StartRecording collects the BaseReplayElement components present now, among them the
		// body's ReplayElement2D, and clears the previous record. The scene must therefore be
		// fully built first.
		game.ReplayManager.StartRecording();
		level.Spawn();
		Print("Spawned ", level.Spawners[0].transform.GetChild(0).name);
		cart.StartSimulate(0.5f);
		Print("Motor: force ", F(back.HingeJoint.motor.force), ", target ", back.HingeJoint.motor.targetVelocity, ", front powered ", front.HingeJoint.useMotor);
		back.rigidbody.angularVelocity = new Vector3(0, 0, -30);
		foreach (Rigidbody part in cart.GetComponentsInChildren<Rigidbody>())
			part.velocity += new Vector2(2, 0);
		Host.Run(0.2f);
		ground.SendMessage("OnCollisionEnter", new Collision(body.gameObject, new Vector2(0, -30), new Vector2(-1, -1), new Vector2(1, -1)));
		back.gameObject.SendMessage("OnCollisionStay", new Collision(ground, new Vector2(0, 5), back.transform.position));
		Print("Rolling: engine value ", F(cart.EngineAudioValue), ", dust ", Emitted("dust"), ", wheel dust ", Emitted("wheeldust"));
		// Kept so the print after the blast can show the body's speed before and after.
		float speed = body.rigidbody.velocity.x;
		bomb.gameObject.SendMessage("OnCollisionEnter", new Collision(body.gameObject, new Vector2(12, 0), bomb.transform.position));
		// The bomb's _blowDelay is 0.1 s, so 0.3 s of running is enough for it to go off.
		Host.Run(0.3f);
		Print("Bomb blew: blast playing ", bomb.GetComponentInChildren<ParticleSystem>().isPlaying, ", sound plays ", bomb.GetComponent<AudioSource>().PlayCount,
			", cart speed ", F(speed), " -> ", F(body.rigidbody.velocity.x));
		Host.BreakJoint(front.HingeJoint, 1.2e9f);
		Host.Run(0.2f);
		Print("Crash: particles ", Emitted("Crash"), ", broken parts ", cart.GetBrokenPartsCount(), ", score ", game.ScorePanel.Score,
			", goal ", game.Goal.GetAmountDescription(), ", engine value ", F(cart.EngineAudioValue));
		// The cart comes to rest, its motor turning the wheel slowly.
		foreach (Rigidbody part in cart.GetComponentsInChildren<Rigidbody>())
			part.velocity = part.angularVelocity = Vector3.zero;
		back.rigidbody.angularVelocity = new Vector3(0, 0, -3);

		// 4. Free coins through the rewarded ad.
		int coins = App.UserData.Coins.Value;
		_freeCoins.Show(() => Print("Free coins: success action"));
		Host.Run(0.3f);
		Get<Button>("/FreeCoins/Watch").onClick.Invoke();
		Host.Run(3.5f);
		// Each digit is a DynamicText whose Text shows its tweened value rounded to a whole
		// number.
		string digits = Get<Text>("/FreeCoins/Digit0").text + Get<Text>("/FreeCoins/Digit1").text;
		Host.Run(1.5f);
		Print("Free coins: digits ", digits, ", coins ", coins, " -> ", App.UserData.Coins.Value);

		// 5. The replay scene plays the record back.
		game.ReplayManager.StopRecording();
		// RecordTime grows by one fixed time step per FixedUpdate while recording.
		Print("Recorded ", F(game.ReplayManager.RecordTime), " s, wheel x ", F(back.transform.position.x));
		// The record lives in static lists on ReplayManager, so it outlives this scene load.
		Loading.Load(LevelName + "Replay");
		Host.Run(0.3f);
		level = Find<Level>();
		level.SpawnForReplay(Level.SpawnIds);
		Print("Loaded ", Application.loadedLevelName, ", game ", Game.Instanse != null, ", spawned ", level.Spawners[0].transform.GetChild(0).name);
		// These are looked up again because the earlier references belong to the scene that was
		// replaced.
		var replay = Find<ReplayManager>();
		bomb = Find<Bomb>();
		// Play resets ReplayTime to 0 and applies the first values at once.
		replay.Play();
		// Each frame moves ReplayTime on by deltaTime and writes every curve into its field by
		// path. A line is printed only when the state string differs from the last one. IsPlaying
		// falls one frame after ReplayTime passes the last key and every event has been sent.
		for (string last = null; replay.IsPlaying; )
		{
			Host.Frame();
			string now = "dust " + Emitted("dust") + ", wheel dust " + Emitted("wheeldust") + ", crash " + Emitted("Crash") + ", bomb shown " + bomb.Renderer.enabled +
				", engine value " + F(Find<Vehicle>().EngineAudioValue) + ", wheel blur " + F(Get<SpriteRenderer>("/Cart/WheelBack/Blur").color.a);
			if (now != last)
				Print("  replay ", F(replay.ReplayTime), " s: ", (last = now));
		}
		// Compared with the recorded wheel x printed before the replay.
		Print("Replay ended at ", F(replay.ReplayTime), " s, wheel x ", F(Get<Transform>("/Cart/WheelBack").position.x));
		// Removes the temporary prefs file so nothing is left behind.
		File.Delete(prefs);
	}

	private static void BuildMenu()
	{
		Add<Game>("Game");
		Add<MainMenu>("MainMenu");
		Add<MusicManager>("Music");
		Add<GoogleAnalyticsV3>("Analytics");
		var box = Add<MessageBox>("MessageBox");
		// Field names must match the MessageBox's private serialized fields exactly.
		Set(box, "_text", Add<Text>("Text", box), "_okButton", Add<Button>("Ok", box), "_cancelButton", Add<Button>("Cancel", box));
		var element = Add<LevelScrollElement>("LevelElement");
		element.gameObject.AddComponent<RectTransform>();
		Transform content = Add<Transform>("Content", element);
		Set(element, "_content", content.gameObject, "_icon", Add<Image>("Icon", content), "_text", Add<Text>("Name", content), "_priceText", Add<Text>("Price", content),
			"_lock", Add<Image>("Lock", content).gameObject, "_button", element.gameObject.AddComponent<Button>());
		var screen = Add<LevelsScreen>("LevelsScreen");
		var panel = Add<LevelSelectPanel>("LevelSelect", screen);
		// The element built above becomes the panel's template through Host.Prefab.
		Set(panel, "_elementPrefab", Host.Prefab(element), "_content", Add<RectTransform>("Content", panel), "_comingSoon", Add<RectTransform>("ComingSoon", panel));
		Set(screen, "_levelSelectPanel", panel, "_coinsText", Add<DynamicText>("Coins", screen));
	}

	// The level; the replay scene is the same at the same paths, without the Game and its windows.
	private static void BuildLevel(bool withGame)
	{
		var replay = Add<ReplayManager>("Replay");
		if (withGame)
		{
			// With amount 5, GetAmountDescription reads as the goal value, then "/5".
			var goal = Set(new Goal(), "_type", GoalType.VehicleParts, "_amount", 5);
			Set(Add<Game>("Game"), "_replayManager", replay, "_scorePanel", Add<ScorePanel>("Score"), "_goal", goal);
			var black = Add<Image>("Black");
			_freeCoins = Add<FreeCoinsWindow>("FreeCoins");
			Set(_freeCoins, "_watchButton", Add<Button>("Watch", _freeCoins), "_cancelButton", Add<Button>("Cancel", _freeCoins), "_black", black,
				"_coinsTexts", new[] { Add<DynamicText>("Digit0", _freeCoins), Add<DynamicText>("Digit1", _freeCoins) });
			// Both objects are hidden once they are wired.
			black.gameObject.SetActive(false);
			_freeCoins.gameObject.SetActive(false);
		}
		var particles = Add<ParticlesManager>("Particles");
		// These names are the ones Emitted looks up through ParticlesManager.Get.
		foreach (string name in new[] { "Crash", "dust", "wheeldust" })
			Add<ParticleElement>(name, particles);
		Add<CameraFollow>("Camera").gameObject.AddComponent<Camera>();
		var level = Add<Level>(LevelName);
		Set(Add<Spawner>("Spawner", level), "_prefabs", new[] { Host.Prefab(new GameObject("Crate")), Host.Prefab(new GameObject("Barrel")) });
		Add<Transform>("Icon", Add<PropPlaceholder>("Placeholder", level));
		Add<Ground>("Ground", level);
		var bomb = Add<Bomb>("Bomb", level);
		// Placed 3 units along x from the level, in the cart's path.
		bomb.transform.localPosition = new Vector3(3, 0, 0);
		Set(bomb, "_sound", bomb.gameObject.AddComponent<AudioSource>(), "_blowParticles", Add<ParticleSystem>("Blast", bomb), "_blowDelay", 0.1f, "_blowForce", 20);
		var cart = Add<Vehicle>("Cart");
		cart.gameObject.AddComponent<VehicleReplayElement>();
		var body = Add<VehiclePart>("Body", cart);
		body.gameObject.AddComponent<BoxCollider>();
		// This component records the body's x, y and z-rotation for the replay.
		body.gameObject.AddComponent<ReplayElement2D>();
		body.rigidbody.isKinematic = true;
		Set(cart, "_engineAudio", Add<EngineAudio>("Engine", cart), "_pushBody", body.rigidbody, "_pushBodyForce", new Vector2(100, 0));
		// The back wheel sits at x -1 with torque coefficient 1, and the front wheel at x 1 with
		// 0. The motor print checks this split.
		AddWheel("WheelBack", body, -1, 1);
		AddWheel("WheelFront", body, 1, 0);
	}

	private static void AddWheel(string name, VehiclePart body, float x, float torque)
	{
		// Parenting to the cart, not the body, gives paths such as "/Cart/WheelBack" that Get
		// uses.
		var wheel = Add<VehicleWheel>(name, body.transform.parent);
		Set(wheel, "_torqueCoefficient", torque, "_normal", Add<SpriteRenderer>("Normal", wheel), "_blured", Add<SpriteRenderer>("Blur", wheel));
		wheel.gameObject.AddComponent<VehicleWheelReplayElement>();
		// The hinge on the wheel is attached to the body's rigidbody.
		wheel.GetComponent<HingeJoint>().connectedBody = body.rigidbody;
		wheel.rigidbody.isKinematic = true;
		wheel.transform.localPosition = new Vector3(x, -0.5f, 0);
	}

	// A new object under parent holding T.
	private static T Add<T>(string name, Component parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	// Serialized fields as name/value pairs, as the scene's Inspector sets them.
	private static T Set<T>(T target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			Host.SetField(target, (string)fields[i], fields[i + 1]);
		return target;
	}

	private static T Get<T>(string path)
	{
		// A leading "/" makes GameObject.Find match from a root object, as in
		// "/Cart/WheelBack/Blur".
		return GameObject.Find(path).GetComponent<T>();
	}

	private static void Print(params object[] parts)
	{
		Console.WriteLine(string.Concat(parts));
	}

	private static string F(float value)
	{
		// Two decimals, so 0.456 prints as "0.46".
		return value.ToString("0.00");
	}

	private static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	private static int Emitted(string particleName)
	{
		// Reads the emit count of the particle system on the named ParticlesManager element.
		return ParticlesManager.Get(particleName).GetComponent<ParticleSystem>().EmitCount;
	}
}
