/*
 * Keeps a single music source alive across scene loads. The first instance registers and calls
 * DontDestroyOnLoad, and any later one destroys its own object.
 */
using UnityEngine;

/// <summary>
/// The music, kept across scenes; a second one (the menu loaded again) removes itself.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
	private static MusicManager _instance;
	private AudioSource _audioSource;

	public static bool IsInited { get { return _instance != null; } }

	private void Awake()
	{
		if (_instance != null) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
		_audioSource = GetComponent<AudioSource>();
		DontDestroyOnLoad(gameObject);
	}

	private void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	/// <summary>
	/// Any running volume tween is cancelled first. The new one ignores time scale, so a fade still
	/// runs while the game is paused.
	/// </summary>
	public static void SetMusicVolume(float volume, float time)
	{
		Go.killAllTweensWithTarget(_instance._audioSource);
		Go.to(_instance._audioSource, time, new GoTweenConfig().floatProp("volume", volume).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
	}
}
