/*
 * Heals every enemy-tagged object within m_recoverDistance of this object by m_recoverPercent of
 * its starting health, once every m_timeBetweenRecover seconds.
 */
using UnityEngine;

public class EnemyMedical : MonoBehaviour {      //附近的悍匪回血
    [Tooltip("敌人百分比回血")]
    public float m_recoverPercent;          //回血百分比
    [Tooltip("回血间隙")]
    public float m_timeBetweenRecover;      //回血间隙
    [Tooltip("回血范围")]
    public float m_recoverDistance;         //回血范围
    [Tooltip("回血特效偏移量")]
    Vector3 m_bloodOffset;                  //回血特效偏移量
    public float m_timer;

    void Update()
    {
        m_timer += Time.deltaTime;
        m_bloodOffset = new Vector3(0.0f, 5.0f, 0.0f);
        Recover();
    }

    /// <summary>
    /// 在半径范围内恢复血量
    /// </summary>
    void Recover()
    {
        if (m_timer > m_timeBetweenRecover)
        {
            // The timer is set to zero rather than reduced by the interval, so the frame's
            // overshoot is dropped and the real period runs slightly longer than
            // m_timeBetweenRecover.
            m_timer = 0.0f;
            GameObject[] enemys = GameObject.FindGameObjectsWithTag("enemy");
            for (int i = 0; i < enemys.Length; i++)
            {
                if (Vector3.Distance(transform.position, enemys[i].transform.position) <= m_recoverDistance)
                {
                    enemys[i].GetComponent<EnemyHealth>().AddBlood(m_recoverPercent);
                }
            }
        }
    }
}
