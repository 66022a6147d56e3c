/*
 * Holds inspector flags for how one enemy start point wakes its robot; EnemyRobotMovement.Start
 * reads m_isAwake to decide whether the robot starts active.
 */
using UnityEngine;

public class EnemyRobotStartInfo : MonoBehaviour
{
    [Tooltip("是否激活")]
    public bool m_isAwake;
    [Tooltip("是否是受伤激活")]
    public bool m_isBeingHurtAwake;
    [Tooltip("是否是杀死数量激活")]
    public bool m_isNumToAwake;
    [Tooltip("需要杀死多少敌人才能激活")]
    public int m_numToAwake;
    [Tooltip("是否是杀死某个敌人激活")]
    public bool m_isKillAwake;
    [Tooltip("需要杀死哪个敌人才能激活")]
    public Transform m_killWhoToAwake;
}
