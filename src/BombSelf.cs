/*
 * Flies a sniper bomb from startPos toward endPos on a curved, self-correcting path. When it
 * arrives, or when it touches anything not rooted under a Player, mercenary or MercenaryRobot tag,
 * it plays an explosion sound and effect. It then damages every enemy, robot and drone within
 * m_radius. A caller must set startPos and endPos before startMove, because the arc is scaled by
 * the distance between them. A bomb still alive ten seconds after Start is destroyed without
 * exploding.
 */
using UnityEngine;
using System.Collections;

public class BombSelf : MonoBehaviour {
	/// <summary>
	/// 狙击手类的炸弹
	/// </summary>
	public GameObject bombEffect;
	public float speed = 12f;
	/// <summary>
	/// Cleared by whichever detonation route fires first. Both the coroutine loop and
	/// OnTriggerEnter check it, so the bomb cannot explode twice.
	/// </summary>
	bool move = true;
	
	public Vector3 startPos;
	public Vector3 endPos;
	
	
	[Tooltip("爆炸威力")]
	public float m_power;//爆炸力度

	[Tooltip("爆炸半径")]
	public float m_radius;
	
	[Tooltip("爆炸伤害")]
	public float m_damage=1000;
	
	/// <summary>
	/// Straight-line length of the whole flight, taken once in startMove and used as the
	/// denominator of the arc ratio.
	/// </summary>
	float distance;

	public bool m_isByPlayer = false;
	public GameObject m_explodeAudio;
	void Start () {
		Destroy(gameObject,10f);
	}

	public void startMove(){
		
		distance = Vector3.Distance (startPos, endPos);
		StartCoroutine("bombMove");
	}

	public IEnumerator bombMove(){
		
		while(move){
			
			//目标追踪模拟抛物线
			Vector3 targetPos = endPos;
			transform.LookAt(targetPos);
			// The pitch-up angle shrinks as the bomb nears the target: at launch the ratio is 1,
			// giving 45 degrees; halfway it is 0.5, giving 22.5. The clamp below caps the applied
			// pitch at 42.
			float angle = Mathf.Min(1f, Vector3.Distance(transform.position,targetPos) / distance) * 45;
			transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle,-42,42), 0, 0);
	
			float currentDist= Vector3.Distance(transform.position,endPos);
			
			// Arrival detonation: damage is applied before the bomb is destroyed, so the blast is
			// centred on its final position.
			if(currentDist<0.5f){
				move=false;
				DetectiveDistance();
				GameObject bombeffect = (GameObject)Instantiate(bombEffect);
				bombeffect.transform.position = transform.position;
		
				bombeffect.SetActive(true);
				Destroy(gameObject);
			}
			
			
			// The step is capped at the remaining distance, so a long frame does not carry the
			// bomb far past the target.
			transform.Translate (Vector3.forward*Mathf.Min(speed*Time.deltaTime,currentDist));
			yield return null; //return control to Unity until next frame
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(!move||other.collider.transform.root.CompareTag("Player")||other.collider.transform.root.CompareTag("mercenary")||other.collider.transform.root.CompareTag("MercenaryRobot")){
			return;
		}
		move=false;
		DetectiveDistance();
		GameObject bombeffect = (GameObject)Instantiate(bombEffect);
		bombeffect.transform.position = transform.position;
		
		bombeffect.SetActive(true);
		Destroy(gameObject);
	}
	
	//检测距离
	void DetectiveDistance(){
		GameObject explodeAudio = Instantiate(m_explodeAudio) as GameObject;
		explodeAudio.transform.position = transform.position;
		
		
		// Each tag group is found fresh at detonation time and filtered by straight-line distance,
		// so anything spawned mid-flight is still included.
		GameObject [] Enemys = GameObject.FindGameObjectsWithTag("enemy");
		if(Enemys!=null){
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
					RobotEnemys[i].GetComponent<EnemyRobotHealth>().TakeDamage(m_damage,m_isByPlayer);
				}
			}
		}
		
		GameObject[] planes = GameObject.FindGameObjectsWithTag("EnemyUnmannedPlane");
		if(planes.Length>0){
			for(int i =0;i<planes.Length;i++){
				if(Vector3.Distance(transform.position,planes[i].transform.position)<m_radius){
					planes[i].GetComponent<EnemyUnmannedPlaneHealth>().Exploode(m_damage,
					m_power,transform.position,m_radius,m_isByPlayer);
				}
			}
		}
	}
	
	void OnDrawGizmos(){
		Gizmos.DrawWireSphere(transform.position,m_radius);
	}


	/// <summary>
	/// 销毁物体
	/// </summary>
	public void Destruction(){
		Destroy(gameObject);
		
	}
}
