// Stand-in for the GoKit tween library: a tween's settings and the properties it animates.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// This config has no setIterations or loop type, unlike GoKit's GoTweenConfig, so every tween
/// built from it runs once.
/// </summary>
public class GoTweenConfig
{
	internal readonly List<GoTweenProperty> _properties = new List<GoTweenProperty>();
	internal GoEaseType _easeType;
	internal GoUpdateType _updateType;
	internal float _delay;
	internal bool _isFrom;
	internal Action<AbstractGoTween> _onComplete, _onIterationStart, _onUpdate;

	public GoTweenConfig floatProp(string name, float value, bool isRelative = false) { return add(new GoTweenProperty(name, value, isRelative)); }
	public GoTweenConfig colorProp(string name, Color value, bool isRelative = false) { return add(new GoTweenProperty(name, value, isRelative)); }
	public GoTweenConfig scale(float value, bool isRelative = false) { return scale(new Vector3(value, value, value), isRelative); }
	public GoTweenConfig scale(Vector3 value, bool isRelative = false) { return add(new GoTweenProperty("localScale", value, isRelative, true)); }
	public GoTweenConfig position(Vector3 value, bool isRelative = false) { return add(new GoTweenProperty("position", value, isRelative, true)); }
	public GoTweenConfig setEaseType(GoEaseType type) { _easeType = type; return this; }
	public GoTweenConfig setUpdateType(GoUpdateType type) { _updateType = type; return this; }
	public GoTweenConfig setDelay(float delay) { _delay = delay; return this; }
	public GoTweenConfig setIsFrom() { _isFrom = true; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> handler) { _onComplete = handler; return this; }
	public GoTweenConfig onIterationStart(Action<AbstractGoTween> handler) { _onIterationStart = handler; return this; }
	public GoTweenConfig onUpdate(Action<AbstractGoTween> handler) { _onUpdate = handler; return this; }

	private GoTweenConfig add(GoTweenProperty property) { _properties.Add(property); return this; }
}

// A float, Color or Vector3 property or field set by reflection (scale, position: on the target's Transform).
public class GoTweenProperty : IGenericProperty
{
	private readonly string _propertyName;
	private readonly object _value;
	private readonly bool _isRelative, _onTransform;
	private object _start, _end;
	private Action<object> _setter;

	public string propertyName { get { return _propertyName; } }

	public GoTweenProperty(string propertyName, object value, bool isRelative, bool onTransform = false)
	{
		_propertyName = propertyName;
		_value = value;
		_isRelative = isRelative;
		_onTransform = onTransform;
	}

	// Reads the current value when the tween starts; a from-tween jumps to the given value at once.
	internal void begin(object target, bool isFrom)
	{
		object t = !_onTransform ? target : target is GameObject go ? go.transform : ((Component)target).transform;
		MemberInfo member = null;
		for (Type type = t.GetType(); type != null && member == null; type = type.BaseType)
			member = (MemberInfo)type.GetProperty(_propertyName, Flags) ?? type.GetField(_propertyName, Flags);
		if (member == null)
			throw new MissingMemberException(t.GetType().Name, _propertyName);
		PropertyInfo p = member as PropertyInfo;
		FieldInfo f = member as FieldInfo;
		object current = p != null ? p.GetValue(t) : f.GetValue(t);
		_setter = v => { if (p != null) p.SetValue(t, v); else f.SetValue(t, v); };
		object given = _isRelative ? map(current, _value, (a, b) => a + b) : _value;
		_start = isFrom ? given : current;
		_end = isFrom ? current : given;
		if (isFrom)
			_setter(_start);
	}

	internal void set(float eased, bool atEnd)
	{
		_setter(atEnd ? _end : map(_start, _end, (a, b) => a + (b - a) * eased));
	}

	private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	private static object map(object x, object y, Func<float, float, float> f)
	{
		if (x is Color c && y is Color d)
			return new Color(f(c.r, d.r), f(c.g, d.g), f(c.b, d.b), f(c.a, d.a));
		if (x is Vector3 v && y is Vector3 w)
			return new Vector3(f(v.x, w.x), f(v.y, w.y), f(v.z, w.z));
		return f((float)x, (float)y);
	}
}
