using UnityEngine;

/// <summary>
/// Plays one of its clips, picked at random.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class RandomAudio : MonoBehaviour
{
	[SerializeField] private AudioClip[] _clips;

	public void Play(float volume)
	{
		GetComponent<AudioSource>().PlayOneShot(_clips[Random.Range(0, _clips.Length)], volume);
	}
}
