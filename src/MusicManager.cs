/*
 * Plays the music for the current scene with a fade-in, and fades it out once when the player's
 * health drops to zero. Fades are built from volume steps scheduled with Invoke, so each one runs
 * over several seconds and not within a frame.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	// Music clips
	public AudioClip mainMenuMusic;
	public AudioClip lowLevelMusic;
	AudioSource audioSource;

	/// <summary>
	/// Each fade takes 1/volumeIncrement steps, 0.1 s apart, which at 0.05 is 20 steps over about 2
	/// seconds.
	/// </summary>
	private float volumeIncrement = 0.05f; // What increments the audio is raised by
	private float maxVolume = 1.0f;
	/// <summary>
	/// Left at its default of 0, so a fade-out goes to silence.
	/// </summary>
	private float minVolume;
	private bool isFadingOutMusic;
	
	void Start()
	{
		// Scene index 0 gets the menu track and 1 the level track; other scenes start no music
		// here.
		if(Application.loadedLevel == 0)
		{
			playMainMenuMusic();
		}
		else if(Application.loadedLevel == 1)
		{
			playLowLevelMusic();
		}
	}
	
	void Update()
	{
		GameObject player = GameObject.Find("_Player");
		if(player != null)
		{
			PlayerControl plPC = GameObject.Find("_Player").GetComponent<PlayerControl>();
			// The flag stops a fade from being scheduled again on every frame while health stays
			// at or below zero.
			if(plPC != null &&
				plPC.currentHealth <= 0 &&
				isFadingOutMusic == false)
			{
				toggleFadingMusicStatus();
				fadeOutMusic();
			}
		}
	}
	
	// Music volume management
	public void increaseMusicVolume()
	{
		if(audioSource.volume < maxVolume)
		{
			// Clamped so that the last step never goes past maxVolume.
			float newVolume = audioSource.volume + volumeIncrement;
			if(newVolume > maxVolume)
				newVolume = maxVolume;
			audioSource.volume = newVolume;			
		}
	}
	
	
	public void decreaseMusicVolume()
	{
		if(audioSource.volume > minVolume)
		{
			float newVolume = audioSource.volume - volumeIncrement;
			if(newVolume < minVolume)
				newVolume = minVolume;
			audioSource.volume = newVolume;
		}
	}
	
	
	
	public void fadeInMusic()
	{
		// Starts from silence, then raises the volume one step at a time until it reaches full.
		audioSource.volume = 0;
		audioSource.Play();
		for(int i = 1; i <= (int)(1.0f/volumeIncrement); i++)
			Invoke("increaseMusicVolume", 0.1f * i);
	}
	
	
	
	public void fadeOutMusic()
	{
		for(int i = 1; i <= (int)(1.0f/volumeIncrement); i++)
			Invoke("decreaseMusicVolume", 0.1f * i);
	}
	
	public void toggleFadingMusicStatus()
	{
		isFadingOutMusic = !isFadingOutMusic;
	}
	
	public void playMainMenuMusic()
	{
		// The menu adds its own AudioSource to this object, while the level reuses the player's
		// existing AudioSource.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = true;
		audioSource.clip = mainMenuMusic;
		fadeInMusic();
	}
	
	public void playLowLevelMusic()
	{
		audioSource = GameObject.Find("_Player").GetComponent<AudioSource>();
		audioSource.loop = true;
		audioSource.clip = lowLevelMusic;
		fadeInMusic();
	}
}
