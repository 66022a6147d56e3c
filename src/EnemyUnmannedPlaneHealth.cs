/*
 * Tracks an unmanned plane's health and turns its first lethal hit into a death sequence. Bullet
 * hits arrive through TakeDamage and blasts through Exploode. Both divide damage by armor and
 * ignore input while SceneManager reports camera follow. Both use m_isDead so that scoring and
 * death run once. Death hands off to Dead or ExplodeDead, which start the configured follow-up
 * enemy, report to SceneManager, disable the move and shoot components, release the rigidbody to
 * physics and destroy the object after a delay. Start reads the starting health from the sibling
 * move component, so that component's EnemyStartPosition must already be set.
 */
using UnityEngine;

public class EnemyUnmannedPlaneHealth : MonoBehaviour
{

    float m_startHealth = 100;                           // 怪物刚开始的健康
    float m_currentHealth;                                  // 怪物当前的健康
    float m_aromor;                                                 // 怪物当前的FangYuLi
    bool m_isDead;                                              // 怪物死亡
    public GameObject m_explodeEffect;  // 爆炸的效果
    public AudioSource[] m_beingHitAudio;   // 被击中的音效	

    EnemyUnmannedPlaneMove m_move;
    EnemyUnmannedPlaneShoot m_shoot;
    // Use this for initialization
    void Start() {
        m_move = GetComponent<EnemyUnmannedPlaneMove>();
        m_shoot = GetComponent<EnemyUnmannedPlaneShoot>();
        // Both values start from the spawn point's configured health, so the info bar's ratio
        // begins at 1.
        m_currentHealth = m_startHealth = m_move.m_enemyStartPosition.m_health;

    }

    // Update is called once per frame
    void Update() {

    }

    // 在FightUIManager调用的接口
    public float GetArmor() {
        return m_aromor;
    }

    public void TakeDamage(float damage, Vector3 direction, Vector3 position, bool isByPlayer) {
        if (SceneManager.Instance.GetCameraFollow())    // 预留剧情攻击无敌
            return;
        // Picks any of the hit sources; BeingHitAudioPlay skips one that is still playing, so
        // rapid hits don't restart it.
        BeingHitAudioPlay(Random.Range(0, m_beingHitAudio.Length));

        // Armor divides the damage: with armor 0.5, a 30-point hit removes 30 / 1.5 = 20 health.
        m_currentHealth -= damage / (1 + m_aromor);
        if (m_currentHealth <= 0) {
            // The head info panel is cleared on every lethal hit, repeat ones included; m_infoNum
            // is -1 when no panel slot is held.
            if (m_move.m_infoNum >= 0) {
                FightUIManager.instance.SetInfo(false, m_move.m_infoNum);
            }
            // m_isDead guards the one-time work below. Hits that arrive during the destroy delay
            // still reach this point, but they score nothing and don't restart the death.
            if (!m_isDead) {

                if (isByPlayer) {
                    FightUIManager.instance.SetStarNum((int)StarRequirment.destroyUnmannedPlane, 1);
                }
                m_shoot.m_isShoot = false;

                LianSha.instance.Active(false);
                m_isDead = true;
                // Forcing y to 1 lifts the wreck: direction (0.6, 0, 0.8) becomes a force of
                // (6000, 10000, 8000) applied at the hit point.
                direction.y = 1;
                Dead(direction * 10000, position);
            }
        }
    }
    // 被击中的声音
    void BeingHitAudioPlay(int id) {
        if (m_beingHitAudio[id].isPlaying) {
            return;
        }
        m_beingHitAudio[id].Play();
    }
    // 处理角色死亡的函数
    void Dead(Vector3 force, Vector3 position) {
        Transform info = m_move.GetInfo();
        EnemyStartPosition enemyPos = info.GetComponent<EnemyStartPosition>();
        if (enemyPos.m_isDeathToGenerateNextEnemy) {
            // The follow-up spawn runs on SceneManager's coroutine runner, so its wait keeps going
            // after this object is destroyed.
            SceneManager.Instance.StartCoroutine(SceneManager.Instance.GenerateNextEnemy(enemyPos.m_afterDeathTimeToGenerateEnemy, enemyPos.m_deathEnemy));
        }

        // 敌人死亡之后通知敌人管理，查看每轮的敌人死亡数量是否达到要求
        SceneManager.Instance.EnemyDeathReceiver(info, transform);

        GetComponent<EnemyUnmannedPlaneMove>().enabled = false;  // 关闭enemymovement组件  
        GetComponent<EnemyUnmannedPlaneShoot>().enabled = false;
        Instantiate(m_explodeEffect, transform.position, transform.rotation); // 爆炸 
        // The plane flies by setting its transform while kinematic; clearing the flag lets the
        // pushed force and gravity take over.
        transform.rigidbody.isKinematic = false;
        transform.rigidbody.AddForceAtPosition(force, position);

        Destroy(gameObject, 3f);     // 3秒钟之后将游戏物体删除  这样可以看到物体的死亡效果
    }

    //爆炸触发的接口
    public void Exploode(float damage, float power, Vector3 explodePosition, float radius, bool isByPlayer) {
        if (SceneManager.Instance.GetCameraFollow())    // 预留剧情攻击无敌
            return;
        m_currentHealth -= damage / (1 + m_aromor);
        if (m_currentHealth <= 0) {
            if (m_move.m_infoNum >= 0) {
                FightUIManager.instance.SetInfo(false, m_move.m_infoNum);
            }
            if (!m_isDead) {
                if (isByPlayer) {
                    FightUIManager.instance.SetStarNum((int)StarRequirment.destroyUnmannedPlane, 1);
                }
                m_shoot.m_isShoot = false;
                LianSha.instance.Active(false);
                m_isDead = true;
                ExplodeDead(power, explodePosition, radius);
            }
        }
    }
    // 被爆炸炸死
    void ExplodeDead(float power, Vector3 explodePosition, float radius) {
        Transform info = m_move.GetInfo();
        EnemyStartPosition enemyPos = info.GetComponent<EnemyStartPosition>();
        if (enemyPos.m_isDeathToGenerateNextEnemy) {
            SceneManager.Instance.StartCoroutine(SceneManager.Instance.GenerateNextEnemy(enemyPos.m_afterDeathTimeToGenerateEnemy, enemyPos.m_deathEnemy));
        }

        // 敌人死亡之后通知敌人管理，查看每轮的敌人死亡数量是否达到要求
        SceneManager.Instance.EnemyDeathReceiver(info, transform);

        GetComponent<EnemyUnmannedPlaneMove>().enabled = false;  // 关闭enemymovement组件  
        GetComponent<EnemyUnmannedPlaneShoot>().enabled = false;
        Instantiate(m_explodeEffect, transform.position, transform.rotation); // 爆炸 
        transform.rigidbody.isKinematic = false;
        // The upwards modifier of 3.0 shifts the apparent blast point below the wreck, so within
        // radius it is thrown upward as well as away.
        transform.rigidbody.AddExplosionForce(power, explodePosition, radius, 3.0f);

        Destroy(gameObject, 2f);     // 2秒钟之后将游戏物体删除  这样可以看到物体的死亡效果
    }

    /// <summary>
    /// Read by the move component to build the info bar's ratio; can be below zero after an
    /// overkill hit.
    /// </summary>
    public float GetCurrentHealthNum() {
        return m_currentHealth;
    }

    public float GetStartHealthNum() {
        return m_startHealth;
    }

    public bool GetIsDead() {
        return m_isDead;
    }
}
