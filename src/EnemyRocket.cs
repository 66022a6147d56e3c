/*
 * Handles a rocket fired by EnemyMovement. It stays still until Move is called, then flies along
 * its forward axis. On its first trigger contact with something outside an enemy root, it spawns
 * explosion sound and effect and damages the player, mercenaries and robots within m_radius. Then
 * it destroys itself.
 */
using UnityEngine;

public class EnemyRocket : MonoBehaviour {
	[Tooltip("火箭筒移动速度")] public float m_speed = 100.0f;
	private bool m_isMove = false;
	private bool m_isExplode = false;	//是否已爆炸
	[Tooltip("火箭筒爆炸半径")] public float m_radius = 20.0f;
	public GameObject m_explodeEffect;
	public GameObject m_explodeAudio;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(m_isMove)
		{
			// Forward is fixed at launch by the caller's LookAt, so the rocket flies straight at
			// the captured position without steering.
			transform.Translate(transform.forward * Time.deltaTime * m_speed, Space.World);
		}
	}

	// Explodes on anything that is not an enemy
	void OnTriggerEnter (Collider other) {
		if(other.collider.transform.root.CompareTag("enemy") || other.collider.transform.root.CompareTag("EnemyRobot") ||  other.collider.transform.root.CompareTag("EnemyUnmannedPlane"))
		{
			return;
		}
		// Destroy takes effect at the end of the frame, so this flag keeps a second trigger in the
		// same frame from exploding again.
		if(m_isExplode)
		{
			return;
		}
		m_isExplode = true;
		GameObject audio = Instantiate(m_explodeAudio) as GameObject;
		audio.transform.position = transform.position;

		GameObject effect = Instantiate(m_explodeEffect) as GameObject;
		effect.transform.position = transform.position;
		effect.SetActive(true);
		//player
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(player != null)
		{
			if(Vector3.Distance(transform.position,player.transform.position) < m_radius)
			{
				// Damage is a flat 20% of starting health anywhere inside the radius; for example,
				// 100 starting health takes 20.
				float damage = PlayerHealth.instance.m_startingHealth * 0.2f;
				PlayerHealth.instance.TakeDamage(damage);
			}
		}
		//mercenary
		GameObject[] mercenarys = GameObject.FindGameObjectsWithTag("mercenary");
		if(mercenarys.Length > 0)
		{
			for(int i = 0 ; i < mercenarys.Length ; i ++)
			{
				if(Vector3.Distance(transform.position,mercenarys[i].transform.position) < m_radius)
				{
					float damage = mercenarys[i].GetComponent<MercenaryHealth>().m_startingHealth * 0.2f;
					mercenarys[i].GetComponent<MercenaryHealth>().TakeDamage(damage,mercenarys[i].transform.position - transform.position);
				}
			}
		}

		GameObject[] robots = GameObject.FindGameObjectsWithTag("MercenaryRobot");
		if(robots != null)
		{
			for(int i = 0 ; i < robots.Length ; i ++)
			{
				if(Vector3.Distance(transform.position,robots[i].transform.position) < m_radius)
				{
					float damage = robots[i].GetComponent<MercenaryRobotHealth>().m_startHealth * 0.2f;
					robots[i].GetComponent<MercenaryRobotHealth>().TakeDamage(damage);
				}
			}
		}
		Destroy(gameObject);
	}

	void OnDrawGizmos()
	{
		// Shows the blast radius in the editor.
		Gizmos.DrawWireSphere(transform.position,m_radius);
	}

	public void Move()
	{
		m_isMove = true;
	}
}
