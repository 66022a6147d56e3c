/*
 * Advances a particle system by real elapsed time each frame, so it keeps moving when
 * Time.timeScale is slowed or zero.
 */
using UnityEngine;

public class ParticleIgnoreTimeScale : MonoBehaviour {
	ParticleSystem m_particle;
	double m_lastTime;

	void Awake(){
		m_particle = GetComponent<ParticleSystem>();
	}
	void Start () {
		m_lastTime = Time.realtimeSinceStartup;
	}

	void Update () {
		// Real time since the previous Update, independent of the game clock.
		float realDeltaTime = Time.realtimeSinceStartup-(float)m_lastTime; 
		m_particle.Simulate(realDeltaTime,true,false);
		m_lastTime = Time.realtimeSinceStartup;
	}
}
