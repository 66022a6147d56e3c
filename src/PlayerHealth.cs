/*
 * Tracks the player's health during a fight and drives death and paid revival. Incoming damage is
 * divided by one plus armor, and each health pack heals the player and every tagged mercenary and
 * mercenary robot. Dropping to zero records the bone positions, turns on the ragdoll and, half a
 * second later, opens the resurrection panel. Resurrection charges a price that doubles per revive
 * up to 80 and calls Revive, which undoes the ragdoll through PlayerMovementsF. The bone list
 * comes from PlayerMovementsF, so that component must have started first.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour
{
    public float m_startingHealth = 100f;
    public float m_currentHealth;
    public float m_armor;
    //血量包
    public float m_percent;
    public GameObject m_addBloodParticle;    
    public int m_healthPackNum; 
    /// <summary>
    /// Counts packs used this fight; after each use the count goes to FightUIManager.SetStarNum
    /// slot 3.
    /// </summary>
    private int m_useHealthPackNum;
    /// <summary>
    /// True means a pack may be used now; AddBlood clears it and nothing in this class sets it
    /// back.
    /// </summary>
    public bool m_isHealthPackCoolDown;
    public bool m_isDead;
    public Rigidbody m_rigid;   
    private Transform[] m_bones;
    private Vector3[] m_rigidPos;

    /// <summary>
    /// Revive price, raised by Resurrection after each paid revive.
    /// </summary>
    private int m_currentResurrectionMoney=10;//花费金钱
    private int m_currentReviveTimes;
    public static PlayerHealth instance;
    void Start()
    {

        instance = this;

        //人物血量包
        if (PlayerState.playerState.MedicineNum >= 3)
        {
            // At most three packs are carried into a fight, however many are owned.
            m_healthPackNum = 3;
        }
        else
        {
            m_healthPackNum = PlayerState.playerState.MedicineNum;
        }       

        RolesData roleData = PlayerState.playerState.GetRoles();
        m_startingHealth = roleData.rolesBlood;
        m_armor = roleData.rolesDefense;
        //人物血量
        m_currentHealth = m_startingHealth;       
        m_isHealthPackCoolDown = true;
        m_isDead = false;
        //人物骨骼
        m_bones = PlayerMovementsF.instance.GetMyBones();
        m_rigidPos = new Vector3[m_bones.Length];

        //复活时间与费用
        m_currentResurrectionMoney = 10;
        m_currentReviveTimes = 0;

        // A pack restores 70 percent of maximum health.
        m_percent = 0.7f;

    }

    void Update()
    {


    }


    public void TakeDamage(float damage)
    {
        // No damage is taken while SceneManager reports camera follow as active.
        if (SceneManager.Instance.GetCameraFollow())
        {
            return;
        }

        //新手引导
        if (SceneManager.Instance.m_isGuide)
        {
            float bloodPercent = m_currentHealth / m_startingHealth;
            // In the tutorial the player is immune at or below 30 percent health, e.g. 30 of 100.
            if (bloodPercent <= 0.3f)
            {
                return;
            }
        }
        

        // Armor divides the hit and the result is truncated: 50 damage with armor 1 removes 25,
        // and with armor 0.5 removes 33.
        m_currentHealth -= (int)(damage / (1+m_armor));

        FightUIManager.instance.SetHealthBloodBarPercent(m_currentHealth / m_startingHealth);
        if (m_currentHealth <= 0)
        {
            //新手引导
            if (SceneManager.Instance.m_isGuide)
            {
                // The tutorial never kills the player; health may go below zero, but no death
                // follows.
                return;
            }

            // m_isDead stops further hits at zero health from starting the death sequence again.
            if (!m_isDead)
            {
                m_isDead = true;
                StartCoroutine(PlayerShake());
            }
          
           
        }

    }

    //血量包开启
    public void AddBlood()
    {
        if (m_healthPackNum <= 0 || !m_isHealthPackCoolDown)
        {
            return;
        }
        m_isHealthPackCoolDown = false;
        m_healthPackNum--;
        m_useHealthPackNum++;

        FightUIManager.instance.SetStarNum((int)StarRequirment.medicalKit, m_useHealthPackNum);

        // The heal is truncated to whole points and capped at maximum: 50 of 100 plus 70 gives
        // 120, which is clamped to 100.
        m_currentHealth += (int)(m_startingHealth * m_percent);
        if (m_currentHealth >= m_startingHealth)
        {
            m_currentHealth = m_startingHealth;
        }      
        m_addBloodParticle.SetActive(true);
        FightUIManager.instance.SetHealthBloodBarPercent(m_currentHealth / m_startingHealth);


        
        //佣兵一起加血
        GameObject[] mercenaryArr = GameObject.FindGameObjectsWithTag("mercenary");
        // Every object with these tags must carry the matching health component, or GetComponent
        // returns nothing and the call fails.
        if (mercenaryArr != null)
        {
            for (int i = 0; i < mercenaryArr.Length; i++)
            {
                mercenaryArr[i].GetComponent<MercenaryHealth>().AddBlood(this.m_percent);
            }
        }

        GameObject[] mercenaryRobotArr = GameObject.FindGameObjectsWithTag("MercenaryRobot");
        if (mercenaryRobotArr != null)
        {
            for (int i = 0; i < mercenaryRobotArr.Length; i++)
            {
                mercenaryRobotArr[i].GetComponent<MercenaryRobotHealth>().AddBlood(m_percent);
            }
        }


        if (UIHealthPack.instance != null)
        {
            UIHealthPack.instance.SetHealthPackNum(m_healthPackNum.ToString());
        }       
    }


    //佣兵随镖车死亡恢复血量
    public void AddBlood(float percent)
    {
        // Ignored while dead; otherwise it heals by percent and caps like a pack but uses up no pack.
        if (m_isDead)
        {
            return;
        }
        m_currentHealth += (int)(m_startingHealth * percent);
        if (m_currentHealth >= m_startingHealth)
        {
            m_currentHealth = m_startingHealth;
        }
        m_addBloodParticle.SetActive(true);
        FightUIManager.instance.SetHealthBloodBarPercent(m_currentHealth / m_startingHealth);
    }

    /// <summary>
    /// Stops animation, navigation, movement and shooting, hands the body to physics and pushes
    /// m_rigid along world forward.
    /// </summary>
    public void Dead()
    {
        GetComponent<Animator>().enabled = false;
        GetComponent<NavMeshAgent>().enabled = false;
        GetComponent<PlayerMovementsF>().HideAnim();
        GetComponent<PlayerMovementsF>().enabled = false;
        GetComponent<PlayerShootF>().enabled = false;
        StartRagdoll();
        m_rigid.AddForce(Vector3.forward * 30000);
        print("任务失败");
    }
    public void Explode()
    {

    }
    /// <summary>
    /// Inverse of PlayerMovementsF.EndRagdoll: colliders become solid and rigidbodies start
    /// simulating, so the body falls freely.
    /// </summary>
    void StartRagdoll()
    {
        Transform[] bones = GetComponent<PlayerMovementsF>().GetMyBones();//PlayerMovements脚本里有一组变换
        foreach (Transform bone in bones)
        {
            if (bone.collider)
            {
                bone.collider.isTrigger = false;
            }
            if (bone.rigidbody)
            {
                bone.rigidbody.isKinematic = false;
            }
        }
    }

    public void HealthPointLeft()
    {
        // Truncated percent: 33.7 of 100 reports 33.
        int percent = (int)(m_currentHealth / m_startingHealth * 100);
        FightUIManager.instance.SetStarNum((int)StarRequirment.healthPoint, percent);
    }


    public float GetCurrentHealthPoint()
    {
        return m_currentHealth;
    }

    public float GetStartHealthHealthPoint()
    {
        return m_startingHealth;
    }


    /// <summary>
    /// Started once by TakeDamage: records each bone position, goes limp at once, and after 0.5
    /// seconds shows the resurrection offer.
    /// </summary>
    IEnumerator PlayerShake()
    {
        for (int i = 0;i<m_bones.Length;i++)
        {
            m_rigidPos[i] = m_bones[i].position;                    
        }

         StartRagdoll();
        GetComponent<Animator>().enabled = false;
      
        yield return new WaitForSeconds(0.5f);

            

            FightUIManager.instance.SetResurrection(true);

      

    }

    public int GetCurrentResurrectionMoney()
    {
        return m_currentResurrectionMoney;
    }

    /// <summary>
    /// Pays for a revive if fight money covers the current price; otherwise it opens the panel for
    /// buying more.
    /// </summary>
    public void Resurrection()
    {
        //金额不足，无法复活
        if(PlayerState.playerState.FightMoneyNum>= m_currentResurrectionMoney)
        {
            Revive();
            PlayerState.playerState.BuyFuhuo(m_currentResurrectionMoney);
            // After n revives the price is 10 times 2 to the n, so 10, 20, 40, 80; once the price
            // paid is 80 it stays 80.
            if(m_currentResurrectionMoney >= 80)
            {
                m_currentResurrectionMoney = 80;
            }
            else
            {
                m_currentReviveTimes++;
                int multiple = 1;
                for (int i = 0; i < m_currentReviveTimes; i++)
                {
                    multiple *= 2;
                }
                m_currentResurrectionMoney = 10 * multiple;
            }           
            FightUIManager.instance.SetResurrection(false);
        }
        else
        {
            FightUIManager.instance.SetBuyWarFundPanel(true);
        }
    }
    /// <summary>
    /// Restores full health and physics-free bones, sets time scale back to 1 and re-enables
    /// animation so the player can fight again.
    /// </summary>
    public void Revive()
    {
        PlayerMovementsF.instance.EndRagdoll();
        m_currentHealth = m_startingHealth;
        FightUIManager.instance.SetHealthBloodBarPercent(1);
        Time.timeScale = 1;
        GetComponent<Animator>().enabled = true;
        m_isDead = false;
    }
}
