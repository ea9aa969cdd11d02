/*
 * Plays one clip at a time through a single AudioSource, chosen by index into AudioClips.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	private AudioSource audioSource;
	public AudioClip[] AudioClips;

	private void Awake() {
		this.audioSource = this.GetComponent<AudioSource>();
	}

	public void PlayAudioClip(int clipID, bool loop) {
		// Replacing the clip cuts off whatever was playing; clipID must be a valid index into
		// AudioClips.
		this.audioSource.clip = this.AudioClips[clipID];
		this.audioSource.loop = loop;
		this.audioSource.Play();
	}

	public void StopAudio() {
		this.audioSource.Stop();
	}
}
