/*
 * Plays shot sounds through a static instance set in Start; Stop halts every source.
 */
using UnityEngine;

/// <summary>
/// Plyaer shoot audio.角色射击时声音
/// </summary>
public class PlayerShootAudio : MonoBehaviour 
{
	public AudioSource[] m_shootAudio;
	
	public static PlayerShootAudio instance;
	void Start()
	{
		instance = this;
	}
	
	/// <summary>
	/// soundState indexes m_shootAudio directly, so the array order must match PlayerSoundState
	/// values; other states are skipped while their source plays.
	/// </summary>
	public void Play(int soundState)
	{
		//霰弹枪比较特殊，即使他的声音很大声，也会进行播放，不会让之占有而不播放
		if (soundState == (int)PlayerSoundState.ShotGunSchiting)
		{
			m_shootAudio[soundState].Play();
		}
		else
		{
			if (m_shootAudio[soundState].isPlaying)
			{
				return;
			}
			m_shootAudio[soundState].Play();
		}
	}
	
	public void Stop()
	{
		for (int i = 0; i < m_shootAudio.Length; i ++)
		{
			m_shootAudio[i].Stop();
		}
	}
}
