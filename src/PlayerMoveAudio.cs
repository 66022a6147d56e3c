/*
 * Plays one random source from m_moveSource on each Play call, reached through a static instance
 * set in Start; Stop halts them all.
 */
using UnityEngine;

/// <summary>
/// Player move audio.角色移动声音
/// </summary>
public class PlayerMoveAudio : MonoBehaviour 
{
	public AudioSource[] m_moveSource;
	public static PlayerMoveAudio instance;
	
	void Start()
	{
		instance = this;
	}
	
	void Update()
	{
		
	}
	
	public void Play()
	{
		m_moveSource[Random.Range(0, m_moveSource.Length)].Play();
	}
	
	void Stop()
	{
		for (int i = 0; i < m_moveSource.Length ;i ++)
		{
			m_moveSource[i].Stop();
		}
	}
}
