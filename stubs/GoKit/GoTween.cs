// Stand-in for the GoKit tween library: tweens, chains of tweens and delays, and the ease types.
using System;
using System.Collections.Generic;

public abstract class AbstractGoTween
{
	internal GoTweenState _state;
	internal GoUpdateType _updateType;

	public GoTweenState state { get { return _state; } }

	// Once finished, returns the time left over.
	internal abstract float tick(float deltaTime);
}

public class GoTween : AbstractGoTween
{
	private readonly object _target;
	private readonly float _duration;
	private readonly GoTweenConfig _config;
	private float _elapsed;
	private bool _started;

	public object target { get { return _target; } }

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		_target = target;
		_duration = duration;
		_config = config;
		_updateType = config._updateType;
	}

	/// <summary>
	/// This tween plays one pass and then completes; GoKit's tweens can repeat and loop through
	/// their config's iteration settings, which this stub does not model.
	/// </summary>
	internal override float tick(float deltaTime)
	{
		if (_target is UnityEngine.Object o && o == null)
		{
			_state = GoTweenState.Destroyed;
			return 0;
		}
		_elapsed += deltaTime;
		float time = _elapsed - _config._delay;
		if (time < 0)
			return 0;
		if (!_started)
		{
			_started = true;
			foreach (GoTweenProperty property in _config._properties)
				property.begin(_target, _config._isFrom);
			_config._onIterationStart?.Invoke(this);
			if (_state != GoTweenState.Running)
				return 0;
		}
		float t = _duration > 0 ? Math.Min(time / _duration, 1) : 1;
		foreach (GoTweenProperty property in _config._properties)
			property.set(GoEase.apply(_config._easeType, t), t >= 1);
		_config._onUpdate?.Invoke(this);
		if (t < 1 || _state != GoTweenState.Running)
			return 0;
		_state = GoTweenState.Complete;
		_config._onComplete?.Invoke(this);
		return time - _duration;
	}
}

public class GoTweenChain : AbstractGoTween
{
	internal readonly List<AbstractGoTween> _items = new List<AbstractGoTween>();
	private Action<AbstractGoTween> _onComplete;
	private int _index;

	public GoTweenChain appendDelay(float delay) { return append(new GoTween(null, delay, new GoTweenConfig())); }
	public GoTweenChain append(AbstractGoTween tween) { _items.Add(tween); return this; }
	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete) { _onComplete = onComplete; }
	public void play() { Go.addTween(this); }
	public void destroy() { Go.removeTween(this); }

	internal override float tick(float deltaTime)
	{
		while (_index < _items.Count)
		{
			AbstractGoTween item = _items[_index];
			float left = item.tick(deltaTime);
			if (_state != GoTweenState.Running || item._state == GoTweenState.Running)
				return 0;
			_index++;
			deltaTime = left;
		}
		_state = GoTweenState.Complete;
		_onComplete?.Invoke(this);
		return deltaTime;
	}
}


/// <summary>
/// This enum has six ease types only; GoKit's own enum has many more, such as the sine, quad,
/// elastic and bounce families.
/// </summary>
public enum GoEaseType
{
	Linear,
	CubicIn,
	CubicOut,
	BackIn,
	BackOut,
	ExpoOut
}

internal static class GoEase
{
	public static float apply(GoEaseType type, float t)
	{
		float u = t - 1, S = 1.70158f;
		switch (type)
		{
			case GoEaseType.CubicIn: return t * t * t;
			case GoEaseType.CubicOut: return u * u * u + 1;
			case GoEaseType.BackIn: return t * t * ((S + 1) * t - S);
			case GoEaseType.BackOut: return u * u * ((S + 1) * u + S) + 1;
			case GoEaseType.ExpoOut: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			default: return t;
		}
	}
}
