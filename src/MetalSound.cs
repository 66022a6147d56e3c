/*
 * Plays one randomly chosen audio source, skipping it if that source is already playing.
 */
using UnityEngine;

public class MetalSound : MonoBehaviour {

	public AudioSource [] m_sound;
	public void Play(){
		int index = Random.Range(0,m_sound.Length);
		if(m_sound[index].isPlaying){
			return;
		}
		m_sound[index].Play();
	}
}
