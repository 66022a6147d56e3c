/*
 * Fires a mercenary's hitscan gun on a timer and reloads it. Update calls Shoot every
 * m_timeBetweenTwoBullets seconds while m_isShoot is set and no reload is running, and keeps the
 * selected gun's flash in step with m_isShoot. Shoot takes the target from MercenaryMove and
 * spends a round. Once the count drops below zero, it starts ChangeMagazine, which plays the
 * reload animation through MercenaryMove and refills after one second. m_gunType's integer value
 * indexes both m_gun and m_gunFire, so both arrays must follow GunType order.
 */
using UnityEngine;
using System.Collections;

public class MercenaryShoot : MonoBehaviour
{
	private Camera m_camera;
	private Camera m_uicamera;

	private float m_timerTwoBullets;
	public  float m_timeBetweenTwoBullets = 0.15f;
	public  bool  m_isShoot;
	private bool  m_isInChangeMagazine;

	public float m_damage;
	/// <summary>
	/// Start overwrites this from m_bulletNum.
	/// </summary>
	public int m_currentBulletNum = 30;
	public  int        m_bulletNum;
	public  Vector3    m_offset;
	
	private Ray        m_ray;
	private RaycastHit m_rayHit;

	public  bool  m_isCanBomb;
	private float m_timerBombCoolDown;
	public  float m_bombCoolDownTime = 30f;

	public  bool       m_isCanRocket;
	private float      m_timerRocketCoolDown;
	public  float      m_rocketCoolDownTime = 30f;

	public  GunType    m_gunType;
	
	public  GameObject[]  m_gun;
	public  GameObject[]  m_gunFire;
	public  GameObject m_muzzle;
	public  GameObject m_target;
	public  GameObject m_bulletHole;
	
	public  GameObject m_bombPrefab;
	public  GameObject m_rocketPrefab;
	public  GameObject m_shotMetalParticle;
	public  GameObject m_shotShelterParticle;

	private MercenaryMove  m_move;


	void Start()
	{
		m_isShoot = false;
		m_isInChangeMagazine = false;
		m_currentBulletNum = m_bulletNum;

		m_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		m_uicamera = GameObject.Find("FightUI Root/Camera").GetComponent<Camera>();
		
		m_move = gameObject.GetComponent<MercenaryMove>();
		
		if(m_muzzle == null)
			Debug.LogError("找不到佣兵枪口");
		
		m_timerBombCoolDown = 0f;
		m_timerRocketCoolDown = 0f;
		
		SetGun();
	}
	
	/// <summary>
	/// Only the gun whose index equals m_gunType's value is enabled; if that value is past the
	/// array, every gun is hidden.
	/// </summary>
	public void SetGun()
	{
		for(int i = 0; i < m_gun.Length; i++)
		{
			if((int)m_gunType == i)
				m_gun[i].SetActive(true);
			else
				m_gun[i].SetActive(false);
		}
	}

	void Update()
	{
		m_timerTwoBullets += Time.deltaTime;
		if(m_timerTwoBullets >= m_timeBetweenTwoBullets && m_isShoot && !m_isInChangeMagazine)
		{
			m_timerTwoBullets = 0f;
			Shoot();
		}
		
		// The flash stays lit during a reload, because m_isShoot remains set.
		if(m_isShoot && !m_gunFire[(int)m_gunType].active)
			m_gunFire[(int)m_gunType].SetActive(true);
		else
		{
			if(!m_isShoot && m_gunFire.Length > 0 && m_gunFire[(int)m_gunType].active)
				m_gunFire[(int)m_gunType].SetActive(false);
		}
	}
	
	void Shoot()
	{
		m_target = gameObject.GetComponent<MercenaryMove>().m_target;
		if(m_target == null)
			return;
		
		// The count drops before the check. With m_bulletNum 30, thirty shots fire, and the 31st
		// call takes it to -1 and starts a reload without firing.
		m_currentBulletNum--;
		if(m_currentBulletNum < 0)
		{
			// The coroutine runs up to its first yield right away, so m_isInChangeMagazine is
			// already set when this returns and blocks Update's next Shoot calls.
			StartCoroutine("ChangeMagazine");
			return;
		}
		
		transform.LookAt(new Vector3(m_target.transform.position.x, transform.position.y, m_target.transform.position.z));

		#region 
		// Aims 5 units above the target's pivot plus the fixed m_offset, with no random spread.
		m_ray = new Ray(m_muzzle.transform.position, m_target.transform.position - m_muzzle.transform.position + m_offset + new Vector3(0f, 5f, 0f));
		
		if(Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity))
		{
			// Integer Random.Range excludes its max, so this adds -4 to +3.
			float finalDamage = m_damage + Random.Range(-4, 4);
			
			Debug.DrawLine(m_ray.origin, m_rayHit.point);
			if(m_rayHit.collider.transform.root.CompareTag("enemy"))
			{
				EnemyHealth enemyHealth = m_rayHit.collider.transform.root.GetComponent<EnemyHealth>();
				enemyHealth.TakeDamage(finalDamage, m_ray.direction, m_rayHit.collider.rigidbody, m_rayHit.point, false, GunType.rifle);
				if(enemyHealth.m_isDead == false)
				{
					float enemyArmor = enemyHealth.GetEnemyArmor();
					finalDamage /= (1f + enemyArmor);
					
					Vector3 point = m_rayHit.point;
					point = m_camera.WorldToScreenPoint(point);
					point = m_uicamera.ScreenToWorldPoint(point);
					point.z = 0f;
					
					FightUIManager.instance.ShowDamagerNum((int)finalDamage, false, point);
				}
			}
			else if(m_rayHit.collider.transform.root.CompareTag("EnemyRobot"))
			{
				// The UI figure below is the raw damage divided by 1 plus armor, taken after the
				// hit is applied.
				m_rayHit.collider.transform.root.GetComponent<EnemyRobotHealth>().TakeDamage(finalDamage, false);
				EnemyRobotHealth enemyRobotHealth = m_rayHit.collider.transform.root.GetComponent<EnemyRobotHealth>();
				if(!enemyRobotHealth.GetIsDead())
				{
					float enemyRobotArmor = enemyRobotHealth.GetArmor();
					finalDamage /= (1f + enemyRobotArmor);
					
					Vector3 point = m_rayHit.point;
					point = m_camera.WorldToScreenPoint(point);
					point = m_uicamera.ScreenToWorldPoint(point);

					FightUIManager.instance.ShowDamagerNum((int)finalDamage, false, point);
				}
				
				GameObject sparticle = Instantiate(m_shotMetalParticle) as GameObject;
				sparticle.transform.position = m_rayHit.point;
			}
			else if(m_rayHit.collider.transform.root.CompareTag("EnemyUnmannedPlane"))
			{
				m_rayHit.collider.transform.root.GetComponent<EnemyUnmannedPlaneHealth>().TakeDamage(finalDamage, m_ray.direction, m_rayHit.point, false);
				GameObject sparticle = Instantiate(m_shotMetalParticle) as GameObject;
				sparticle.transform.position = m_rayHit.point;
				
				EnemyUnmannedPlaneHealth enemyPlaneHealth = m_rayHit.collider.transform.root.GetComponent<EnemyUnmannedPlaneHealth>();
				if(!enemyPlaneHealth.GetIsDead())
				{
					float enemyPlaneArmor = enemyPlaneHealth.GetArmor();
					finalDamage /= (1f + enemyPlaneArmor);
					
					Vector3 point = m_rayHit.point;
					point = m_camera.WorldToScreenPoint(point);
					point = m_uicamera.ScreenToWorldPoint(point);
					
					FightUIManager.instance.ShowDamagerNum((int)finalDamage, false, point);
				}
			}
			else if(m_rayHit.collider.transform.CompareTag("Shelter"))
			{
				if(m_rayHit.collider.GetComponent<ShelterHealth>() != null)
					m_rayHit.collider.GetComponent<ShelterHealth>().TakeDamage(m_damage, m_ray.direction, m_rayHit.point);
					
				GameObject sparticle = Instantiate(m_shotShelterParticle) as GameObject;
				sparticle.transform.position = m_rayHit.point;
			}		
		}
		#endregion
	}

	IEnumerator ChangeMagazine()
	{
		m_isInChangeMagazine = true;
		m_move.ChangeMagazineAnim();
		// Shoot stays blocked for this one-second wait, then the magazine is fully refilled.
		yield return new WaitForSeconds(1f);
		m_currentBulletNum = m_bulletNum;
		m_isInChangeMagazine = false;
	}
	
	/// <summary>
	/// If m_isShoot is still set, Update lights the selected flash again on the next frame.
	/// </summary>
	public void HideGun()
	{
		for(int i = 0; i < m_gun.Length; i++)
			m_gun[i].SetActive(false);
		
		for(int i = 0; i < m_gunFire.Length; i++)
			m_gunFire[i].SetActive(false);
	}
	
	/// <summary>
	/// Only false does anything here; Update alone turns the flash on.
	/// </summary>
	public void SetGunFire(bool state)
	{
		if(!state)
		{
			for(int i = 0; i < m_gunFire.Length; i++)
				m_gunFire[i].SetActive(false);
		}
	}
}
