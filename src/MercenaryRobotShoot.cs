/*
 * Drives a robot ally's attacks from Update. It fires a hitscan shot every m_timeBetweenTwoBullets
 * seconds while m_isShoot is set, and a rocket every m_rocketCoolDownTime seconds whatever
 * m_isShoot is. Both read the target from MercenaryRobotMove and do nothing when it is null, but
 * their timers reset anyway. A shot casts a randomly spread ray and draws a tracer. It then passes
 * damage to the health component chosen by the hit root's tag and shows an armor-reduced number
 * through FightUIManager.
 */
using UnityEngine;

public class MercenaryRobotShoot : MonoBehaviour
{
	public Transform m_muzzle1;
	public Transform m_muzzzle2;
	public float m_timeBetweenTwoBullets = 0.4f;
	public float m_damage;
	public bool m_isShoot;
	private float m_timerTwoBullets;
	
	private float m_timerRocket;
	public float m_rocketCoolDownTime = 5f;
	public GameObject m_rocketPrefab;
	public Transform[] m_rocketPos;
	
	private Camera m_camera;
	private Camera m_uicamera;

	public GameObject m_bulletHole;
	
	private MercenaryRobotMove m_move;

	
	public GameObject m_gunFire1;
	public GameObject m_gunFire2; //炮口

	private int m_allBulletNum; //总弹药数目
	private int m_currentBulletNum; //当前弹药数目
	
	private Ray m_ray;
	private RaycastHit m_hit;	
	
	[TooltipAttribute("射击偏移量")]
	public float m_offset = 15f;
	public GameObject m_gunLine;
	public GameObject m_shotMetalParticle;
	public GameObject m_shotShelterParticle;
	
	void Start()
	{
		m_currentBulletNum = m_allBulletNum;
		
		m_move = GetComponent<MercenaryRobotMove>();
		
		m_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		m_uicamera = GameObject.Find("FightUI Root/Camera").GetComponent<Camera>();
	}

	void Update()
	{
		// The timer keeps growing while m_isShoot is false, so the first shot after it turns on
		// fires on the next frame.
		m_timerTwoBullets += Time.deltaTime;
		if(m_timerTwoBullets >= m_timeBetweenTwoBullets && m_isShoot)
		{
			m_timerTwoBullets = 0f;
			Shoot();
		}
		
		m_timerRocket += Time.deltaTime;
		if(m_timerRocket >= m_rocketCoolDownTime)
		{
			m_timerRocket = 0f;
			LaunchRocket();
		}
	}
	
	void ShowGunLine(Vector3 position)
	{
		GameObject gunLine = Instantiate(m_gunLine) as GameObject;
		gunLine.SetActive(true);
		LineRenderer lr = gunLine.GetComponent<LineRenderer>();
		lr.SetPosition(0, m_gunFire1.transform.position);
		lr.SetPosition(1, position);
	}
	
	
	void Shoot()
	{
		// Reads the mover's target afresh on each shot.
		GameObject target = GetComponent<MercenaryRobotMove>().m_target;
		if(target == null)
			return;
		
		SetGunFire(true);
		
		transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
		
		// Aims 3 units above the target's pivot.
		float posHeight = 3f;
#region
		// Ray normalizes its direction, so a fixed spread in units turns into a smaller angle
		// against farther targets.
		m_ray = new Ray(m_muzzle1.transform.position, 
			target.transform.position - m_muzzle1.transform.position + new Vector3(0f, posHeight, 0f) + new Vector3(Random.Range(-m_offset, m_offset), Random.Range(-m_offset, m_offset), 0f));
		 
		if(Physics.Raycast(m_ray, out m_hit, Mathf.Infinity))
		{
			ShowGunLine(m_hit.point);
			
			Debug.DrawLine(m_ray.origin, m_hit.point);
			
			// Integer Random.Range excludes its max, so damage varies by -4 to +3. For example, 20
			// gives 16 to 23.
			float finalDamage = m_damage + Random.Range(-4, 4);
			
			if(m_hit.collider.transform.root.CompareTag("enemy"))
			{
				EnemyHealth enemyHealth = m_hit.collider.transform.root.GetComponent<EnemyHealth>();
				// The UI number is worked out after TakeDamage from the raw value. With 20 damage
				// and armor 0.25, it shows (int)(20/1.25) = 16.
				enemyHealth.TakeDamage(finalDamage, m_ray.direction, m_hit.collider.rigidbody, m_hit.point, false, GunType.rifle);
				// No number is shown when the hit killed the target.
				if(enemyHealth.m_isDead == false)
				{
					float enemyArmor = enemyHealth.GetEnemyArmor();
					finalDamage /= ( 1f + enemyArmor);
					
					Vector3 point = m_hit.point;
					point = m_camera.WorldToScreenPoint(point);
					point = m_uicamera.ScreenToWorldPoint(point);
					// Only this branch flattens z before placing the number.
					point.z = 0f;
					
					FightUIManager.instance.ShowDamagerNum((int)finalDamage, false, point);
				}
			}
			else if(m_hit.collider.transform.root.CompareTag("EnemyRobot"))
			{
				EnemyRobotHealth enemyRobotHealth = m_hit.collider.transform.root.GetComponent<EnemyRobotHealth>();
				enemyRobotHealth.TakeDamage(finalDamage, false);
				
				if(!enemyRobotHealth.GetIsDead())
				{
					float enemyRobotArmor = enemyRobotHealth.GetArmor();
					finalDamage /= (1f + enemyRobotArmor);
					
					Vector3 point = m_hit.point;
					point = m_camera.WorldToScreenPoint(point);
					point = m_uicamera.ScreenToWorldPoint(point);

					FightUIManager.instance.ShowDamagerNum((int)finalDamage, false, point);
				}
				
				GameObject sparticle = Instantiate(m_shotMetalParticle) as GameObject;
				sparticle.transform.position = m_hit.point;
			}
			else if(m_hit.collider.transform.root.CompareTag("EnemyUnmannedPlane"))
			{
				EnemyUnmannedPlaneHealth enemyPlaneHealth = m_hit.collider.transform.root.GetComponent<EnemyUnmannedPlaneHealth>();
				enemyPlaneHealth.TakeDamage(finalDamage, m_ray.direction, m_hit.point, false);
				if(!enemyPlaneHealth.GetIsDead())
				{
					float enemyPlaneArmor = enemyPlaneHealth.GetArmor();
					finalDamage /= (1f + enemyPlaneArmor);
					
					Vector3 point = m_hit.point;
					point = m_camera.WorldToScreenPoint(point);
					point = m_uicamera.ScreenToWorldPoint(point);
					
					FightUIManager.instance.ShowDamagerNum((int)finalDamage, false, point);
				}
				
				GameObject sparticle = Instantiate(m_shotMetalParticle) as GameObject;
				sparticle.transform.position = m_hit.point;
			}
			else if(m_hit.collider.transform.CompareTag("Shelter"))
			{			
				if(m_hit.collider.GetComponent<ShelterHealth>() != null)
					m_hit.collider.GetComponent<ShelterHealth>().TakeDamage(m_damage, m_ray.direction, m_hit.point);
				
				GameObject sparticle = Instantiate(m_shotShelterParticle) as GameObject;
				sparticle.transform.position = m_hit.point;
			}		
		}	
#endregion	
	}
	
	/// <summary>
	/// true shows one of the two flashes with even odds; false hides both.
	/// </summary>
	public void SetGunFire(bool state)
	{
		if(state)
		{
			if(Random.value < 0.5f)
			{
				m_gunFire1.SetActive(true);
				m_gunFire2.SetActive(false);
			}
			else
			{
				m_gunFire1.SetActive(false);
				m_gunFire2.SetActive(true);
			}
		}
		else
		{
			m_gunFire1.SetActive(false);
			m_gunFire2.SetActive(false);
		}
	}
	
	void LaunchRocket()
	{
		GameObject target = m_move.m_target;
		if(target == null)
			return;
		
		// Integer Range excludes Length, so any spawn point from 0 to Length-1 can be picked.
		int posIndex = Random.Range(0, m_rocketPos.Length);
		GameObject rocket = Instantiate(m_rocketPrefab, m_rocketPos[posIndex].transform.position, m_rocketPos[posIndex].transform.rotation) as GameObject;
		if(target == null)
		{
			rocket.GetComponent<PlayerRocket>().Move();
		}
		else
		{
			// The rocket is spawned with the spawn point's rotation, then turned to face the
			// target before Move.
			rocket.transform.LookAt(target.transform.position);
			rocket.GetComponent<PlayerRocket>().Move();
		}
	}
}
