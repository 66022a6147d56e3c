/*
 * Explodes a dropped missile once, either when it falls to a height of 3 or below or when it
 * touches something not rooted under a Player or mercenary tag. On exploding it spawns the effect
 * and damages tagged enemies within m_radius. Both routes share m_isExplode, so only the first one
 * triggers.
 */
using UnityEngine;

public class BomberMissileMove : MonoBehaviour {
	public float m_damage;
	
	public float m_power;//爆炸力度

	public float m_radius;
	
	public GameObject m_explodeEffect;
	/// <summary>
	/// Set before any explosion work, so a trigger arriving in the same frame as the height check
	/// is ignored.
	/// </summary>
	bool m_isExplode;	//是否已爆炸
	void Start () {
	
	}

	void Update () {
		if(transform.position.y<=3&&!m_isExplode){
			m_isExplode = true;
			GameObject explodeEffect = Instantiate(m_explodeEffect) as GameObject;
			explodeEffect.transform.position = transform.position;
			DetectiveDistance();
			Destroy(gameObject);
		}
	}
	void OnTriggerEnter (Collider other){
		if(m_isExplode||other.collider.transform.root.CompareTag("Player")||other.collider.transform.root.CompareTag("mercenary")){
			return;
		}
		m_isExplode = true;
		
		GameObject explodeEffect = Instantiate(m_explodeEffect) as GameObject;
		explodeEffect.transform.position = transform.position;
		
		DetectiveDistance();
		Destroy(gameObject);
	}

	void DetectiveDistance(){
		GameObject [] Enemys = GameObject.FindGameObjectsWithTag("enemy");
		if(Enemys.Length>0){
			for(int i =0;i<Enemys.Length;i++){
				if(Vector3.Distance(transform.position,Enemys[i].transform.position)<m_radius){
					// Enemies get the blast centre and radius along with damage and force.
					Enemys[i].GetComponent<EnemyHealth>().ExplodeDamge(m_damage,m_power,transform.position,m_radius);
				}
			}
		}
		GameObject [] RobotEnemys = GameObject.FindGameObjectsWithTag("EnemyRobot");
		if(RobotEnemys!=null){
			for(int i =0;i<RobotEnemys.Length;i++){
				if(Vector3.Distance(transform.position,RobotEnemys[i].transform.position)<m_radius){
				}
			}
		}
	}
	void OnDrawGizmos(){
		Gizmos.DrawWireSphere(transform.position,m_radius);
	}
}
