/*
 * Tracks a cover object's health. While m_preShelter exists and is unbroken, all damage is
 * forwarded to it, so layered shelters break front to back. Damage is reduced by armor, and at
 * zero health a particle spawns and the object breaks once.
 */
using UnityEngine;

public class ShelterHealth : MonoBehaviour {

	public float m_startHealth;
	float m_currentHealth;
	
	public float m_armor;
	
	public GameObject m_preShelter;
	
	public GameObject m_breakParticle;
	bool m_isBreak =false;
	void Start () {
		m_currentHealth = m_startHealth;
		rigidbody.isKinematic = true;
	}
	
	public void TakeDamage(float damage, Vector3 force,Vector3 hitPosition){
		if(m_preShelter!=null&&m_preShelter.GetComponent<ShelterHealth>().GetIsBreak()==false){
			m_preShelter.GetComponent<ShelterHealth>().TakeDamage(damage,force,hitPosition);
			return;
		}
		
		// Armor divides damage: 100 damage with armor 1 removes 50 health.
		m_currentHealth -= damage/(1+m_armor);
		if(m_currentHealth<=0&&m_isBreak==false){
			GameObject particle = Instantiate(m_breakParticle) as GameObject;
			particle.transform.position = hitPosition;
			m_isBreak = true;
			
			// The incoming force is scaled up before Break applies it to the rigidbody.
			force = force*1000f;
			Break(force);
		}
	
	}

	void Break(Vector3 force){
		
		rigidbody.isKinematic = false;		
		rigidbody.AddForce(force);
		Destroy(gameObject);
		
	}
	
	public bool GetIsBreak(){
		return m_isBreak;
	}
}
