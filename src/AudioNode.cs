using UnityEngine;

/// <summary>
/// Plays the AudioSource on its object.
/// </summary>
public class AudioNode : MonoBehaviour
{
	AudioSource audioSource;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	public void Play()
	{
		audioSource.Play();
	}
}
