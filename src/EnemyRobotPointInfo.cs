using UnityEngine;

public class EnemyRobotPointInfo : MonoBehaviour
{
    public float m_waitTime;//walk to next pos,need time to wait
    public float m_standRate;//while walk to the pos,probability to stay  when  walking
    public float m_standShootRate;//while walk to the pos,probability to shoot when staying
    public float m_walkShootRate;//back shoot probability
    public bool m_isCameraFollow;
    public float m_camerFollowTime;
}//end of class
