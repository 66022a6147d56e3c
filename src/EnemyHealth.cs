/*
 * Tracks an enemy's health, armor and death state, and turns incoming damage into a death or a hit
 * reaction. Start reads health, armor and the cure flag from the EnemyStartPosition held by
 * EnemyMovement, so that must be present and set up. TakeDamage for shots and ExplodeDamge for
 * blasts both divide damage by 1 + armor. They then call virtual hooks that are empty here and
 * filled in by subclasses. Enemies allowed to cure call Recover on a timer, and Recover uses
 * AddBlood on itself and on other enemies.
 */
using System.Collections;
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{  
    private float m_startingHealth = 100f;   //敌人开始
    private float m_currentHealth;      //敌人现在血量
    private float m_armor;           //敌人防御

    public int m_shakeNum = 5;         //曝炸次数
    private int m_shakeCounter;        //曝炸计数
    public bool m_isDead;             //是否死亡
    public Transform[] m_pos;           //骨骼节点
    public Vector3[] m_currentYPosition; //骨骼节点位置
    
    public GameObject m_bloodEffect;    //回复血量特效
    [Tooltip("敌人回血百分比")]
    public float m_recoverPercent;          // 恢复百分比  
    [Tooltip("回血冷却时间")]
    public float m_recoverCoolDownTime = 10f;     // 恢复冷却时间
    private float m_timerRecover;       //回复血的计时器
    private EnemyMovement m_move;
    private bool m_isCanCure; //是否能恢复血量
    private bool m_isVisible;       // 敌人是否能被看到
    public EnemyShoot m_shoot;      // 敌人射击

    void Start()
    {
        m_isDead = false;
        m_shakeNum = 5;
        m_move = GetComponent<EnemyMovement>();
        m_isCanCure = m_move.m_enemyStartPosition.m_isCanCure;
        m_startingHealth = GetComponent<EnemyMovement>().m_enemyStartPosition.m_health;
        m_currentHealth = m_startingHealth;
        m_armor = GetComponent<EnemyMovement>().m_enemyStartPosition.m_arm;
        // This overrides both the inspector value and the 5 set above, so hits 3, 6, 9 and so on
        // trigger a shake.
        m_shakeNum = 3;
        m_currentYPosition = new Vector3[11];
        if (m_pos != null)
        {
            for (int i = 0; i < m_pos.Length; i++)
            {
                m_currentYPosition[i] = m_pos[i].localPosition;
            }
        }
        m_timerRecover = 0.0f;
        m_shoot = GetComponent<EnemyShoot>();
    }
    void Update()
    {
        if (m_isCanCure)        //可以回血
        {
            // Only enemies whose start config allows curing count up. Every m_recoverCoolDownTime
            // seconds the timer resets and Recover runs.
            m_timerRecover += Time.deltaTime;
            if (m_timerRecover >= m_recoverCoolDownTime)            //回血计时器到了之后回血
            {
                m_timerRecover = 0.0f;
                Recover();
            }
        }
    }
    
    void Recover()      //回血
    {
        GameObject[] enemy = GameObject.FindGameObjectsWithTag("enemy");
        // With six or more enemy-tagged objects, the healer heals itself and four others picked at
        // random. Otherwise it heals every enemy-tagged object, itself included if it carries the
        // tag.
        if (enemy.Length > 5)
        {
            AddBlood(m_recoverPercent);     //自己加血

            ArrayList indexes = new ArrayList();
            for(int i = 0; i < enemy.Length; ++i)
            {
                indexes.Add(i);
            }

            int recoverNum = 4;
            // Each pick removes its index, and the healer's own index is dropped without counting.
            // With at least six candidates and one self, the four heals always complete.
            while(recoverNum > 0)
            {
                int pick = Random.Range(0, indexes.Count);
                int index = (int)indexes[pick];
                if(enemy[index] != this.gameObject)
                {
                    recoverNum--;
                    indexes.RemoveAt(pick);
                    // This goes through the target's own EnemyHealth, so each target gains
                    // m_recoverPercent of its own starting health.
                    enemy[index].GetComponent<EnemyHealth>().AddBlood(m_recoverPercent);
                }
                else
                {
                    indexes.RemoveAt(pick);
                }
            }
        }
        else
        {
            for (int i = 0; i < enemy.Length; i++)
            {
                enemy[i].GetComponent<EnemyHealth>().AddBlood(m_recoverPercent);
            }
        }
    }
    
    public float GetStartHealth()      //获取敌人开始血量
    {
        return m_startingHealth;
    }

    void OnBecameVisible()
    {
        m_isVisible = true;
    }

    void OnBecameInvisible()
    {
        m_isVisible = false;
    }

    /// <summary>
    /// 处理玩家造成的伤害  各个参数的含义
    /// damage:需要减去的伤害值
    /// direction:根据hit得到击中的方向
    /// position:击中的位置
    /// isHeadShot：是否爆头
    /// gunType:装备类型
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="direction"></param>
    /// <param name="rigid"></param>
    /// <param name="position"></param>
    /// <param name="isHeadShot"></param>
    /// <param name="gunType"></param>
    public void TakeDamage(float damage, Vector3 direction, Rigidbody rigid, Vector3 position, bool isHeadShot, GunType gunType)
    {
        if (SceneManager.Instance.GetCameraFollow())        // 过场动画期间不能造成伤害
        {
            return;
        }

        // Armor scales damage down: 60 damage against armor 0.5 removes 60 / 1.5 = 40 health.
        m_currentHealth -= (damage / (1 + m_armor));   //总血量减去玩家受到的伤害  1+m_arm 是用于伤害计算系数
        #region 杀死敌人动画需要
        if (m_currentHealth <= 0)              //敌人血量用完了  敌人死亡
        {
            // During the guide, a god-mode enemy survives a lethal hit unless the player is
            // launching a rocket. It returns before m_isDead is set, so it stays alive with health
            // at or below zero.
            if(SceneManager.Instance.m_isGuide && m_move.GetIsGodMode() && !PlayerShootF.instance.m_isLaunchRocket)         // 新手引导中跑了不消失
            {
                return;
            }
            if(m_move.m_infoNum >= 0)
            {
                FightUIManager.instance.SetInfo(false, m_move.m_infoNum);   
            }
            // Only the first lethal hit runs the kill path. Later hits on the dead body only push
            // it.
            if (!m_isDead)
            {
                m_shoot.m_isShoot = false;
                m_shoot.StopAnimAndDestroyRedLine();
                LianSha.instance.Active(isHeadShot);        //连杀数加一
                //按照不同枪给予一个不同的击飞力
                if (gunType == GunType.pistol)
                {
                    // The knockback gets its y forced to 1 before scaling, so a pistol hit along
                    // (0.5, 0, 0.5) becomes (6000, 12000, 6000). Gun types not listed keep the raw
                    // direction.
                    direction.y = 1.0f;
                    direction *= 12000f;
                }
                else if (gunType == GunType.submachineGun)
                {
                    direction.y = 1.0f;
                    direction *= 11000f;
                }
                else if (gunType == GunType.shotGun)
                {
                    direction.y = 1.0f;
                    direction *= 50000f;
                }
                else if (gunType == GunType.sniperRifle)
                {
                    direction.y = 1.0f;
                    direction *= 45000f;
                }
                // EnemyDead runs before m_isDead is set, so overrides still see the enemy as alive
                // while they run.
                EnemyDead(direction, rigid, position);
                m_isDead = true;
            }
            else
            {
                direction.y = 1.0f;
                direction *= 10000f;
                EnemyDeadShake(direction, rigid, position);
            }
        #endregion
        }
        else  
        {
            m_shakeCounter++;
            if (m_shakeCounter / m_shakeNum > 0 && m_shakeCounter % m_shakeNum == 0)  //shakeNum次受伤抖动一次
            {
                m_shoot.StopAnimAndDestroyRedLine();
                EnemyShake(direction, rigid, position);   //敌人没死亡，关闭动画播放受攻击动画
            }
        }
    }

        /// <summary>
        /// 对某物体加血，并在当前总血量中扣除血量
        /// </summary>
        /// <param name="percent"> 加血的百分比 </param>
    public void AddBlood(float percent)
    {
        // percent is a fraction of starting health. With start 200, current 150 and percent 0.2,
        // health goes to 190; from 180 it caps at 200.
        m_currentHealth += m_startingHealth * percent;
        //加血在当前总血量中扣除血量
        if (m_currentHealth >= m_startingHealth)
        {
            m_currentHealth = m_startingHealth;
        }
        // 血液特效
        m_bloodEffect.SetActive(true);
    }


    /// <summary>
    /// 获取当前血量
    /// </summary>
    /// <returns> 当前血量 </returns>
    public float GetCurrentBloodNum()
    {
        return m_currentHealth;
    }

    #region  杀死敌人需要获取的值

    /// <summary>
    /// These are empty defaults. A subclass that overrides none of them still loses health and is
    /// flagged dead, but shows no reaction.
    /// </summary>
    public virtual void EnemyDead(Vector3 direction, Rigidbody rigid, Vector3 position) { }

    public virtual void EnemyShake(Vector3 direction, Rigidbody rigid, Vector3 position) { }

    public virtual void EnemyDeadShake(Vector3 direction, Rigidbody rigid, Vector3 position) { }
    #endregion

    /// <summary>
    /// 爆炸受伤
    /// damage：炸弹伤害
    /// power：敌人受到的推动力
    /// explodePosition：炸弹爆炸位置
    /// radius：半径
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="power"></param>
    /// <param name="explodePosition"></param>
    /// <param name="radius"></param>
    public void ExplodeDamge(float damage, float power, Vector3 explodePosition, float radius)
    {
        if (SceneManager.Instance.GetCameraFollow())        // 过场动画期间不能造成伤害
        {
            return;
        }
        // Same armor scaling as TakeDamage, but this path has no guide exception and no shake when
        // the enemy survives.
        m_currentHealth -= (damage / (1 + m_armor));   //总血量减去玩家受到的伤害  1+m_arm 是用于伤害计算系数
        if (m_currentHealth <= 0)
        {

            if( m_move.m_infoNum >= 0)
            {
                FightUIManager.instance.SetInfo(false, m_move.m_infoNum);   
            }
            if (!m_isDead)
            {
                m_shoot.m_isShoot = false;
                m_shoot.StopAnimAndDestroyRedLine();
                // Explosion kills always count as non-headshots for the kill streak.
                LianSha.instance.Active(false);        //连杀数加一
                m_isDead = true;
                ExplodeDead( power, explodePosition, radius);
            }
            else
            {
                ExplodeTwice( power, explodePosition, radius);
            }

        }
    }

    public virtual void ExplodeDead( float power, Vector3 explodePosition, float radius) { }

    public virtual void ExplodeTwice( float power, Vector3 explodePosition, float radius) { }


    /// <summary>
    /// 获取敌人护甲
    /// </summary>
    /// <returns></returns>
    public float GetEnemyArmor()
    {
        return m_armor;
    }
}
