using UnityEngine;

public class MetalSound : MonoBehaviour {

	public AudioSource [] m_sound;
	public void Play(){
		int num = Random.Range(0,m_sound.Length);
		if(m_sound[num].isPlaying){
			return;
		}
		m_sound[num].Play();
	}
}
