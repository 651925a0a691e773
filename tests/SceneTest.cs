using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine and its own PlayerPrefs file, and builds its scene in code.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		Host.Reset();
		Host.PrefsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	}

	public void Dispose()
	{
		Host.Reset();
		File.Delete(Host.PrefsPath);
	}

	// A new object under parent holding T, its serialized fields set as name/value pairs.
	protected static T Add<T>(string name, Component parent = null, params object[] fields) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		return Set(go.AddComponent<T>(), fields);
	}

	// Serialized fields as name/value pairs, as the scene's Inspector sets them.
	protected static T Set<T>(T target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			Host.SetField(target, (string)fields[i], fields[i + 1]);
		return target;
	}

	// The level's Game with its replay manager, score panel and a goal of the given type.
	protected static Game AddGame(GoalType goalType = GoalType.Score)
	{
		var goal = new Goal();
		Host.SetField(goal, "_type", goalType);
		Host.SetField(goal, "_amount", 5);
		return Add<Game>("Game", null, "_replayManager", Add<ReplaySystem.ReplayManager>("Replay"),
			"_scorePanel", Add<ScorePanel>("Score"), "_goal", goal);
	}

	// A ParticlesManager holding one element of each name.
	protected static ParticleSystem[] AddParticles(params string[] names)
	{
		var manager = Add<ParticlesManager>("Particles");
		return Array.ConvertAll(names, name => Add<ParticleElement>(name, manager).GetComponent<ParticleSystem>());
	}
}
