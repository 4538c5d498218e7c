/*
 * Plays UI and car sounds through a single AudioSource, reached through the static instance set in
 * Awake, so each new sound replaces the one currently playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance;
	public AudioSource audioSource;
	public AudioClip transColor;
	public AudioClip popupUI;
	public AudioClip opendoor;
	public AudioClip closedoor;
	public AudioClip headWheel;
    public AudioClip carengine;

	void Awake(){
		instance = this;
	}
		
	public void PlayChangeColor(){
		audioSource.clip = transColor;
		Play ();
	}

	public void PlayShowUI(){
		audioSource.clip = popupUI;
		Play ();
	}

	public void PlayOpenDoor(){
		audioSource.clip = opendoor;
		Play ();
	}

	public void PlayCloseDoor(){
		audioSource.clip = closedoor;
		Play ();

	}
    public void PlayCarEngine()
    {
        audioSource.clip = carengine;
        Play();
    }
    public void PlayChangeWheel() {
        audioSource.clip = headWheel;
        Play();
    }

	public void invokeTime(){
		Invoke ("PlayCloseDoor", 1.5f);
	}

    /// <summary>
    /// Used by the Play methods without arguments. Loop keeps whatever value the last Play(clip,
    /// loop) set, and volume is reset to 1.
    /// </summary>
    void Play()
    {
        audioSource.Play();
        audioSource.volume = 1f;
    }  

	public void Play(AudioClip clip, bool loop)
	{
		if(!clip)
			return;

		audioSource.clip = clip;
		audioSource.loop = loop;
		audioSource.Play();
	}

	public void Pause()
	{
		audioSource.Pause();
	}
	public void Stop()
	{
		// A paused source does not count as playing, so calling Stop after Pause leaves it paused
		// with its clip.
		if(audioSource.isPlaying)
		{
			audioSource.Stop();
			audioSource.clip = null;
		}
	}
}
