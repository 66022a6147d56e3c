/*
 * Plays the fast-walking sound through a static instance set in Start; Play is ignored while it is
 * already playing.
 */
using UnityEngine;

/// <summary>
/// Walking fast audio.角色快速移动时声音
/// </summary>
public class WalkingFastAudio : MonoBehaviour 
{
	public AudioSource m_walkFastAudio;
	
	public static WalkingFastAudio instance;
	
	void Start()
	{
		instance = this;
	}
	
	void Update()
	{
		
	}
	
	public void Play()
	{
		if (m_walkFastAudio.isPlaying)
		{
			return;
		}
		m_walkFastAudio.Play();
	}
	
	public void Stop()
	{
		m_walkFastAudio.Stop();
	}
}
