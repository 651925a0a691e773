// Stand-in for the GoKit tween library: the static entry point and the runner that advances tweens each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour
{
	private static Go _instance;
	private readonly List<AbstractGoTween> _tweens = new List<AbstractGoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		return (GoTween)addTween(new GoTween(target, duration, config));
	}

	public static GoTween from(object target, float duration, GoTweenConfig config) { return to(target, duration, config.setIsFrom()); }

	public static void killAllTweensWithTarget(object target)
	{
		foreach (GoTween tween in tweensWithTarget(target))
			removeTween(tween);
	}

	public static List<GoTween> tweensWithTarget(object target, bool traverseCollections = false)
	{
		List<GoTween> found = new List<GoTween>();
		if (_instance == null)
			return found;
		foreach (AbstractGoTween item in _instance._tweens)
			foreach (AbstractGoTween inner in traverseCollections && item is GoTweenChain chain ? chain._items : new List<AbstractGoTween> { item })
				if (inner is GoTween tween && tween.target == target)
					found.Add(tween);
		return found;
	}

	internal static AbstractGoTween addTween(AbstractGoTween tween)
	{
		// A destroyed runner (e.g. after Host.Reset) takes its tweens with it.
		if (_instance == null)
		{
			_instance = new GameObject("GoKit").AddComponent<Go>();
			DontDestroyOnLoad(_instance.gameObject);
		}
		if (!_instance._tweens.Contains(tween))
			_instance._tweens.Add(tween);
		return tween;
	}

	// Stops without completing.
	internal static void removeTween(AbstractGoTween tween)
	{
		tween._state = GoTweenState.Destroyed;
		if (_instance != null)
			_instance._tweens.Remove(tween);
	}

	private void step(GoUpdateType type, float deltaTime)
	{
		// Callbacks may add or kill tweens: iterate over a copy.
		foreach (AbstractGoTween tween in _tweens.ToArray())
		{
			if (tween._updateType != type || tween._state != GoTweenState.Running)
				continue;
			// Here an exception from a tween only ends that tween and goes to standard error;
			// GoKit's update loop catches nothing, so there the exception escapes Update and the
			// rest of that step is skipped.
			try { tween.tick(deltaTime); }
			catch (Exception e) { tween._state = GoTweenState.Destroyed; Console.Error.WriteLine(e); }
			if (tween._state != GoTweenState.Running)
				_tweens.Remove(tween);
		}
	}

	private void Update()
	{
		step(GoUpdateType.Update, Time.deltaTime);
		step(GoUpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
	}

	private void LateUpdate() { step(GoUpdateType.LateUpdate, Time.deltaTime); }
	private void FixedUpdate() { step(GoUpdateType.FixedUpdate, Time.deltaTime); }
}
