using UnityEngine;

/// <summary>
/// The engine sound: Value (0..1) sets the pitch between the minimum and the maximum.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class EngineAudio : MonoBehaviour
{
	[SerializeField] private float _minPitch = 0.5f;
	[SerializeField] private float _maxPitch = 1.5f;
	private AudioSource _audio;
	private float _value;

	private void Awake()
	{
		_audio = GetComponent<AudioSource>();
	}

	public float Value
	{
		get { return _value; }
		set
		{
			_value = value;
			_audio.pitch = Mathf.Lerp(_minPitch, _maxPitch, value);
		}
	}

	public bool IsMuted
	{
		get { return _audio.mute; }
		set { _audio.mute = value; }
	}
}
