/*
 * Plays a randomly chosen stray-bullet AudioSource on each Play call, reached through a static
 * instance set in Start.
 */
using UnityEngine;

/// <summary>
/// Straybullet audio manager.:弹壳声音播放
/// </summary>
public class StrayBulletAudioManager : MonoBehaviour 
{
	public AudioSource[] m_strayBullet;
	
	public static StrayBulletAudioManager instance;
	void Start()
	{
		instance = this;
	}
	
	public void Play()
	{
		int index = Random.Range(0, m_strayBullet.Length);
		m_strayBullet[index].Play();
	}
}
