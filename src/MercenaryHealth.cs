/*
 * Keeps integer health for a mercenary soldier, applies armor-reduced damage, and heals on
 * request, capping health at the starting value. A mercenary with m_isCanCure set acts as a medic:
 * after each cooldown it heals the player and every object tagged as a mercenary or robot
 * mercenary by a share of that unit's own starting health. The first time health reaches zero,
 * Dead tells SceneManager, switches off animation, navigation, MercenaryMove and MercenaryShoot,
 * and turns the body into a ragdoll using bones that MercenaryMove cached. It then pushes the body
 * and destroys it two seconds later.
 */
using UnityEngine;

public class MercenaryHealth : MonoBehaviour
{
    public int m_startingHealth = 100;                            // The amount of health the mercenary starts the game with.
    public int m_currentHealth;                                   // The current health the mercenary has.
    public float m_armor;                                         //装甲
    //治疗
    public bool m_isCanCure;                                      //能否治疗
    private float m_timerCure;                                    //计时器
    public float m_cureCoolDownTime;                              //治疗冷却时间
    public float m_addBloodPercent = 0.3f;                        //恢复量
    /// <summary>
    /// Guards Dead so it runs once, even though later hits keep pushing health further below zero.
    /// </summary>
    private bool m_isDead;
    //特效
    public GameObject m_addBloodParticle;                         //加血特效

    public Rigidbody m_rigid;

    void Start()
    {
        m_currentHealth = m_startingHealth;
    }

    void Update()
    {
        if (m_isCanCure)
        {
            // The timer only advances while healing is enabled, so a medic with m_cureCoolDownTime
            // 10 heals everyone once every 10 seconds.
            m_timerCure += Time.deltaTime;
            if (m_timerCure >= m_cureCoolDownTime)
            {
                m_timerCure = 0; //计时器归零
                //自己
                if (PlayerHealth.instance != null)
                {
                    PlayerHealth.instance.AddBlood(m_addBloodPercent);
                }
                //佣兵
                GameObject[] mercenarys = GameObject.FindGameObjectsWithTag("mercenary");
                if (mercenarys.Length > 0)
                {
                    for (int i = 0; i < mercenarys.Length; i++)
                    {
                        mercenarys[i].GetComponent<MercenaryHealth>().AddBlood(m_addBloodPercent);
                    }
                }
                //佣兵机器人
                GameObject[] mercenarysRobot = GameObject.FindGameObjectsWithTag("MercenaryRobot");
                if (mercenarysRobot.Length > 0)
                {
                    for (int i = 0; i < mercenarysRobot.Length; i++)
                    {
                        mercenarysRobot[i].GetComponent<MercenaryRobotHealth>().AddBlood(m_addBloodPercent);
                    }
                }
            }
        }
    }

    public void TakeDamage(float damage, Vector3 direction)
    {
        if (SceneManager.Instance.GetCameraFollow())
        {
            return;
        }

        // Armor divides the damage and the result is truncated: 25 damage with armor 0.5 gives 25
        // / 1.5 = 16.67, so 16 is taken.
        m_currentHealth -= (int)(damage / (1 + m_armor));

        if (m_currentHealth <= 0 && !m_isDead)
        {
            m_isDead = true;
            Dead(direction);
        }
    }

    public void AddBlood(float percent)
    {
        // Heals a truncated share of this unit's own starting health: with 100 starting health and
        // 0.3, 30 is added, so 85 becomes 115 and is then capped back to 100.
        m_currentHealth += (int)(m_startingHealth * percent);
        if (m_currentHealth >= m_startingHealth)
        {
            m_currentHealth = m_startingHealth;
        }
        m_addBloodParticle.SetActive(true);
    }


    void Dead(Vector3 direction)
    {

        SceneManager.Instance.MercnearyDeathReciver(this.gameObject);

        // Animation, navigation, movement and shooting are switched off before the ragdoll starts,
        // so nothing keeps driving the body once physics takes over.
        GetComponent<Animator>().enabled = false;

        GetComponent<NavMeshAgent>().enabled = false;


        GetComponent<MercenaryMove>().enabled = false;

        GetComponent<MercenaryShoot>().enabled = false;

        StartRagdoll();

        m_rigid.AddForce(direction * 30000);


        Destroy(gameObject, 2);
    }


    void StartRagdoll()
    {
        // MercenaryMove collected these bones at Start and made them kinematic triggers; this loop
        // reverses that so physics moves every limb.
        Transform[] bones = GetComponent<MercenaryMove>().GetMyBones();

        foreach (Transform tf in bones)
        {
            if (tf.collider)
            {
                tf.collider.isTrigger = false;
            }
            if (tf.rigidbody)
            {
                tf.rigidbody.isKinematic = false;
            }
        }
    }

}
