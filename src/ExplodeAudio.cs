/*
 * Plays its explosion sound on start and destroys the object two seconds later.
 */
using UnityEngine;

/// <summary>
/// Explode audio.爆炸声
/// </summary>
public class ExplodeAudio : MonoBehaviour 
{
	public AudioSource m_explodeAudio;
	
	void Start()
	{
		m_explodeAudio.Play();
		Destroy(gameObject, 2.0f);
	}
}
