/*
 * Plays one randomly chosen background AudioSource at start; Stop halts every source in the array.
 */
using UnityEngine;

/// <summary>
/// Background audio.背景声音：转轮转动，വ群，女敲门，枪。。等声音顺序性播放
/// </summary>
public class BackGroundAudio : MonoBehaviour 
{
	public AudioSource[] m_bgAudio;//背景中需要顺序播放的音频
	
	void Start()
	{
		m_bgAudio[Random.Range(0, m_bgAudio.Length)].Play();
	}
	
	public void Stop()
	{
		for (int i = 0; i < m_bgAudio.Length; i ++)
		{
			m_bgAudio[i].Stop();
		}
	}
}
