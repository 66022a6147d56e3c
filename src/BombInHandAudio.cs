/*
 * Exposes its AudioSource through a static instance, set in Start, so other code can call Play and
 * Stop.
 */
using UnityEngine;

/// <summary>
/// Bomb in hand audio.角色手中应该有声音的物体，交互时进行播放
/// </summary>
public class BombInHandAudio : MonoBehaviour 
{
	public AudioSource m_bombInHandAudio;
	public static BombInHandAudio instance;
	
	void Start()
	{
		instance = this;
	}
	
	void Update()
	{
	}
	
	public void Play()
	{
		m_bombInHandAudio.Play();
	}
	
	public void Stop()
	{
		m_bombInHandAudio.Stop();
	}
}
