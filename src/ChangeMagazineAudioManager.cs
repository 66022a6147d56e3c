using UnityEngine;

/// <summary>
/// Change magazine audio manager.换弹声音管理类
/// </summary>
public class ChangeMagazineAudioManager : MonoBehaviour 
{
	public AudioSource m_changeSound;
	public static ChangeMagazineAudioManager instance;
	
	void Start()
	{
		instance = this;
	}
	
	public void Play()
	{
		m_changeSound.Play();
	}
}
