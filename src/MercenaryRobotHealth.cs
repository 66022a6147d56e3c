/*
 * Tracks float health for a robot mercenary. Damage is divided by one plus armor, and healing adds
 * a share of starting health, capped at that value. The first drop to zero or below runs Dead
 * once, which notifies SceneManager and stops the gun, navigation, movement, shooting and
 * animation. It then swaps the body material, turns off the eye particles, spawns an explosion at
 * this position and destroys the robot two seconds later.
 */
using UnityEngine;

public class MercenaryRobotHealth : MonoBehaviour {
	public float m_startHealth = 100;
	private float m_currentHealth;

    private float m_armor;

	private bool m_isDead;

	public GameObject m_addBloodParticle;

	//模型变色
	public UnityEngine.Material m_material;
	public GameObject m_bodyMaterial;
	public GameObject[] m_eyeParticle;
	public GameObject m_explodeEffect;

	public AudioSource[] m_beingHitAudio;

    private MercenaryRobotShoot m_shoot;

	void Start() {
		m_currentHealth = m_startHealth;

		m_shoot = GetComponent<MercenaryRobotShoot>();
	}

	public void TakeDamage (float damage)
	{
		// The hit sound plays before the camera-follow check, so it is heard even when the damage
		// is ignored.
		BeingHitAudioPlay(Random.Range(0,m_beingHitAudio.Length));

        if (SceneManager.Instance.GetCameraFollow())
        {
            return;
        }

        m_currentHealth -= damage / (1 + m_armor);

		if (m_currentHealth <= 0f && !m_isDead)
		{
			m_isDead = true;
			Dead ();
		}

	}

	/// <summary>
	/// 播放受伤声音
	/// </summary>
	void BeingHitAudioPlay(int id)
	{
		// A clip that is already playing is left alone, so rapid hits do not restart it.
		if(m_beingHitAudio[id].isPlaying){return;}
			
		m_beingHitAudio[id].Play();
	}
	
	public void AddBlood(float percent)
	{
		// Health is a float here, so nothing is truncated: 100 starting health and 0.3 add exactly
		// 30.
		m_currentHealth += m_startHealth * percent;
		if (m_currentHealth >= m_startHealth)
		{
			m_currentHealth = m_startHealth;
		}
		m_addBloodParticle.SetActive(true);
	}

	void Dead()
	{
        SceneManager.Instance.MercnearyDeathReciver(this.gameObject);
        m_shoot.SetGunFire(false);

        GetComponent<NavMeshAgent>().enabled = false;

        GetComponent<MercenaryRobotMove>().enabled = false;

		GetComponent<MercenaryRobotShoot>().enabled = false;

        GetComponent<Animator>().enabled = false;

        //改变模型渲染模式
        m_bodyMaterial.renderer.material = m_material;

        //粒子系统无效化
        
        for(int i=0;i<m_eyeParticle.Length;i++)
        {
            m_eyeParticle[i].SetActive(false);
        }
       
        GameObject explodeEffect = Instantiate(m_explodeEffect) as GameObject;
        explodeEffect.transform.position = this.transform.position;
        explodeEffect.SetActive(true);

        Destroy(gameObject, 2);

    }
}
