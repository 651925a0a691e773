using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text showing a number that counts to each new value with a tween.
/// </summary>
[RequireComponent(typeof(Text))]
public class DynamicText : MonoBehaviour
{
	private Text _text;
	private int _value;
	private float _shownValue;

	[SerializeField] private float _changeTime = 0.5f;
	[SerializeField] private GoEaseType _easeType = GoEaseType.Linear;

	public float ChangeTime { get { return _changeTime; } set { _changeTime = value; } }
	public GoEaseType EaseType { get { return _easeType; } set { _easeType = value; } }

	public int Value
	{
		get { return _value; }
		set
		{
			_value = value;
			Go.killAllTweensWithTarget(this);
			Go.to(this, _changeTime, new GoTweenConfig().floatProp("ShownValue", value).setEaseType(_easeType));
		}
	}

	/// <summary>
	/// The number on show; the tween drives it.
	/// </summary>
	public float ShownValue
	{
		get { return _shownValue; }
		set
		{
			_shownValue = value;
			if (_text == null)
				_text = GetComponent<Text>();
			_text.text = Mathf.RoundToInt(value).ToString();
		}
	}

	public void Clear(int value)
	{
		Go.killAllTweensWithTarget(this);
		_value = value;
		ShownValue = value;
	}
}
