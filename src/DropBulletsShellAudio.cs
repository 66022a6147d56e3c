/*
 * Plays the shell-drop sound through a static instance set in Start; Play is ignored while the
 * clip is still playing.
 */
using UnityEngine;

/// <summary>
/// Shell.子弹壳管理器
/// </summary>
public class DropBulletsShellAudio : MonoBehaviour 
{
	public AudioSource m_dropBulltsAudio;
	
	public static DropBulletsShellAudio instance;
	void Start()
	{
		instance = this;
	}
	
	void Update()
	{
		
	}
	
	
	public void Play()
	{
		if (m_dropBulltsAudio.isPlaying)
		{
			return;
		}
		m_dropBulltsAudio.Play();
	}
	
	void Stop()
	{
		m_dropBulltsAudio.Stop();
	}
}
