/*
 * Makes a shot-down enemy aircraft spin and sink to world height 0 over m_fallTime seconds, then
 * destroys it. EnemyDead records the start and ground points that Update interpolates between.
 */
using UnityEngine;

public class EenmyPlaneHealth : EnemyHealth
{
    public float m_fallTime = 5.0f;
    public float m_timerFall;
    public Vector3 m_originFallPosition;
    public Vector3 m_fallPosition;

    public float m_rotateSpeed = 180.0f;        // 旋转速度

    // 死亡
    public override void EnemyDead(Vector3 direction,Rigidbody rigid,Vector3 position)
    {
        // 关闭
        gameObject.GetComponent<Move>().enabled = false;
        m_isDead = true;
        // 始终位置，结束位置
        m_originFallPosition = transform.position;
        m_fallPosition = new Vector3(transform.position.x, 0.0f, transform.position.z);
    }

    void Update()
    {
        // 爆炸，开始坠落
        if(m_isDead)
        {
            // 计时
            m_timerFall += Time.deltaTime;
            transform.Rotate(Vector3.up * m_rotateSpeed * Time.deltaTime);
            // 开始
            transform.position = Vector3.Lerp(m_originFallPosition, m_fallPosition, m_timerFall / m_fallTime);
            if (m_timerFall >= m_fallTime)
            {
                Destroy(gameObject);
            }
        }
    }
}
