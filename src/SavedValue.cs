using System;
using UnityEngine;

/// <summary>
/// One value kept in PlayerPrefs under its key (int, bool as 0/1, or float): read from PlayerPrefs each time,
/// saved at each change.
/// </summary>
public class SavedValue<T>
{
	private readonly string _key;
	private readonly T _defaultValue;

	public SavedValue(string key, T defaultValue)
	{
		_key = key;
		_defaultValue = defaultValue;
	}

	public T Value
	{
		get
		{
			if (!PlayerPrefs.HasKey(_key))
				return _defaultValue;
			if (typeof(T) == typeof(float))
				return (T)(object)PlayerPrefs.GetFloat(_key);
			return (T)Convert.ChangeType(PlayerPrefs.GetInt(_key), typeof(T));
		}
	}

	public void SetAndSave(T value)
	{
		if (typeof(T) == typeof(float))
			PlayerPrefs.SetFloat(_key, Convert.ToSingle(value));
		else
			PlayerPrefs.SetInt(_key, Convert.ToInt32(value));
		PlayerPrefs.Save();
	}

	public void Add(T amount)
	{
		SetAndSave((T)Convert.ChangeType(Convert.ToDouble(Value) + Convert.ToDouble(amount), typeof(T)));
	}
}
