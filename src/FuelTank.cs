/*
 * Explodes a fuel tank once TakeDamage drives its health, set from m_startHealth in Start, to zero
 * or below. The explosion plays sound and effect, damages enemies and robots within m_radius, then
 * destroys the tank.
 */
using UnityEngine;

public class FuelTank : MonoBehaviour {
	public float m_startHealth;
	float m_currentHealth;
	bool m_isExplode = false;
	
	[Tooltip("爆炸伤害")]
	public float m_damage;
	
	public float m_power;
	[Tooltip("爆炸半径")]
	public float m_radius;
	
	public GameObject m_explodeEffect;
	public GameObject m_explodeAudio;
	
	void Start () {
		m_currentHealth = m_startHealth;
	}
	public void TakeDamage(float damage){
		m_currentHealth -= damage;
		// The flag stops further hits from exploding the tank again before Destroy takes effect at
		// the end of the frame.
		if (m_currentHealth <= 0 && !m_isExplode) {
			m_isExplode = true;
			Explode();
		}
	}
	void Explode(){
		GameObject sound = Instantiate(m_explodeAudio) as GameObject;
		sound.transform.position = transform.position;
		
		GameObject explode = Instantiate(m_explodeEffect) as GameObject;
		explode.transform.position = transform.position;
		
		explode.SetActive(true);
		DetectiveDistance();
		Destroy (gameObject);
	}
	//检测距离
	void DetectiveDistance(){
		GameObject [] Enemys = GameObject.FindGameObjectsWithTag("enemy");
		if(Enemys.Length>0){
			for(int i =0;i<Enemys.Length;i++){
				if(Vector3.Distance(transform.position,Enemys[i].transform.position)<m_radius){
					Enemys[i].GetComponent<EnemyHealth>().ExplodeDamge(m_damage,m_power,transform.position,m_radius);
				}
			}
		}
		
		GameObject [] RobotEnemys = GameObject.FindGameObjectsWithTag("EnemyRobot");
		if(RobotEnemys!=null){
			for(int i =0;i<RobotEnemys.Length;i++){
				if(Vector3.Distance(transform.position,RobotEnemys[i].transform.position)<m_radius){
					// Robot damage here always passes true, whereas the bombs pass their
					// m_isByPlayer field.
					RobotEnemys[i].GetComponent<EnemyRobotHealth>().TakeDamage(m_damage,true);
				}
			}
		}
	}
	
	void OnDrawGizmos(){
		Gizmos.DrawWireSphere(transform.position,m_radius);
	}
}
