/*
 * Manages an enemy robot's health, armor, wake-up and death. Start reads maximum health and armor
 * from the start data held by EnemyRobotMovement, and TakeDamage lowers health by damage reduced
 * by armor. The first hit on an inactive robot starts ReadyToAwake, which activates movement after
 * a delay unless the robot has died by then. When health reaches zero, Dead runs once: it notifies
 * SceneManager, may schedule a follow-up enemy, disables movement, shooting and animation, spawns
 * an explosion and destroys the robot. The m_isDead flag links these paths.
 */
using UnityEngine;
using System.Collections;

public class EnemyRobotHealth : MonoBehaviour
{
    /// <summary>
    /// Seconds between the first hit on an inactive robot and ReadyToAwake activating its movement.
    /// </summary>
    public float m_readyTime = 2;
    /// <summary>
    /// The 100 here is replaced in Start by the health from the start data.
    /// </summary>
    private float m_startingHealth = 100; // 最高生命值
    private float m_currentHealth;  // 当前的生命值
    private float m_armor;
    /// <summary>
    /// Set only in TakeDamage, just before Dead, so death runs once and ReadyToAwake does not
    /// activate a dead robot.
    /// </summary>
    private bool m_isDead; // 是否死亡
    EnemyRobotMovement m_move;
    public Material m_material;
    public GameObject m_bodyMaterial;
    public GameObject[] m_eyeParticle;
    public GameObject m_explodeEffect;
    public AudioSource m_awakeAudio;
    public GameObject m_addBloodParticle;
    public AudioSource[] m_beingHitAudio;
    EnemyRobotShoot m_shoot;
    // Use this for initialization
    void Start()
    {
        m_move = GetComponent<EnemyRobotMovement>();
        // Health and armor come from the movement component's m_enemyStart, so that object has to
        // be assigned when Start runs.
        m_startingHealth = GetComponent<EnemyRobotMovement>().m_enemyStart.m_health;
        m_currentHealth = m_startingHealth;
        m_armor = GetComponent<EnemyRobotMovement>().m_enemyStart.m_arm;
        // Robots configured as awake show their eye particles at once; others light them in
        // ReadyToAwake.
        if (m_move.m_enemyStart.m_robotInfo.m_isAwake)
        {
            for (int i = 0; i < m_eyeParticle.Length; i++)
            {
                m_eyeParticle[i].SetActive(true);
            }
        }
        m_isDead = false;
        m_shoot = GetComponent<EnemyRobotShoot>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public float GetArmor()
    {
        return m_armor;
    }
    //扣血
    public void TakeDamage(float damage, bool isByPlayer)
    {
        // While SceneManager reports camera follow, the hit is ignored entirely, with no sound and
        // no damage.
        if (SceneManager.Instance.GetCameraFollow())
        {
            return;
        }
        // The integer Random.Range excludes its maximum, so the index runs from 0 to length minus
        // 1.
        BeingHitAudioPlay(Random.Range(0, m_beingHitAudio.Length));
        // Each hit that lands while the robot is still inactive starts another wake-up coroutine.
        if (!m_move.m_isActive)
        {
            StartCoroutine(ReadyToAwake());
        }
        // Armor divides the damage, e.g. 30 damage with armor 0.5 removes 30 / 1.5 = 20 health.
        m_currentHealth -= damage / (1 + m_armor);
        if (m_currentHealth <= 0)
        {
            // This runs on every hit that leaves health at or below zero, including hits after
            // death; a negative index means no UI info is attached.
            if (m_move.m_infoNum >= 0)
            {
                FightUIManager.instance.SetInfo(false, m_move.m_infoNum);
            }
            if (!m_isDead)
            {
                // Only kills made by the player count toward the star requirement.
                if (isByPlayer)
                {
                    FightUIManager.instance.SetStarNum((int)StarRequirment.destroyRobot, 1);
                }
                m_shoot.m_isShoot = false;
                m_isDead = true;
                Dead();
            }
        }
    }
    //加血
    public void AddBlood(float percent)
    {
        // Heals by a fraction of maximum health, e.g. 0.25 of 100 adds 25, then caps the result at
        // the maximum.
        m_currentHealth += m_startingHealth * percent;
        if (m_currentHealth >= m_startingHealth)
        {
            m_currentHealth = m_startingHealth;
        }
        m_addBloodParticle.SetActive(true);
    }
    private void BeingHitAudioPlay(int id)
    {
        // A clip that is still playing is not restarted, so rapid hits don't cut it off.
        if (m_beingHitAudio[id].isPlaying)
        {
            return;
        }
        m_beingHitAudio[id].Play();
    }
    IEnumerator ReadyToAwake()
    {
        m_awakeAudio.Play();
        for (int i = 0; i < m_eyeParticle.Length; i++)
        {
            m_eyeParticle[i].SetActive(true);
        }
        yield return new WaitForSeconds(m_readyTime);
        // The robot may have died during the wait, in which case it stays inactive.
        if (!m_isDead)
        {
            m_move.SetActive();
        }
    }
    public void Dead()
    {
        Transform info = GetComponent<EnemyRobotMovement>().GetInfo();
        //获取头上的信息
        EnemyStartPosition startPosition = info.GetComponent<EnemyStartPosition>();
        if (startPosition.m_isDeathToGenerateNextEnemy == true)
        {
            // The coroutine runs on SceneManager so it keeps going after this object is destroyed.
            SceneManager.Instance.StartCoroutine(SceneManager.Instance.GenerateNextEnemy(startPosition.m_afterDeathTimeToGenerateEnemy, startPosition.m_deathEnemy));
        }
        m_shoot.SetGunFire(false);
        SceneManager.Instance.EnemyDeathReceiver(info, transform);

        GetComponent<NavMeshAgent>().Stop();
        GetComponent<EnemyRobotMovement>().enabled = false;
        GetComponent<EnemyRobotShoot>().enabled = false;
        GetComponent<Animator>().enabled = false;
        m_bodyMaterial.renderer.material = m_material;
        for (int i = 0; i < m_eyeParticle.Length; i++)
        {
            m_eyeParticle[i].SetActive(false);
        }
        GameObject explode = Instantiate(m_explodeEffect) as GameObject;

        explode.transform.position = transform.position;
        explode.SetActive(true);
        // The delay leaves the dead body and swapped material visible for three seconds.
        Destroy(gameObject, 3f);
    }
    /// <summary>
    /// 获取当前血量
    /// </summary>
    public float GetCurrentHealthNum()
    {
        return m_currentHealth;
    }
    public float GetStartHealth()
    {
        return m_startingHealth;
    }
    public bool GetIsDead()
    {
        return m_isDead;
    }
}
