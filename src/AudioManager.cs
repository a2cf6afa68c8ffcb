/*
 * Keeps one music player alive across scene loads, reachable through the static Instance. Play
 * does nothing when asked for the track it last started, and Stop clears that record so the same
 * name can start again.
 */
using UnityEngine;

/// <summary>
/// Persistent background music player that loads clips from the Audio resources folder.
/// </summary>
public class AudioManager : MonoBehaviour 
{
	AudioSource audioSource;
	string curMusicName = string.Empty;
	
	private static AudioManager instance = null;
	public static AudioManager Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
		// A copy from a reloaded scene removes itself, and the first instance stays in charge.
		if(instance != null && instance != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			instance = this;
			audioSource = GetComponent<AudioSource>();
		}
		DontDestroyOnLoad(this.gameObject);
	}
	
	public void Play(string fileName)
	{	
		if(!fileName.Equals(curMusicName))
		{
			audioSource.clip = Resources.Load("Audio/" + fileName) as AudioClip;
			audioSource.Play();
			curMusicName = fileName;
		}
	}
	
	public void Stop()
	{	
		audioSource.Stop();
		curMusicName = string.Empty;
	}
}
