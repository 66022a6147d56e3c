using UnityEngine;

/// <summary>
/// Action path point info.开场动画中每一个运动点的信息
/// </summary>
public class ActionPathPointInfo : MonoBehaviour 
{
	public ObjectType m_objectType;//物体类型
	public ActionType m_actionType;//角色播放的动画类型
	public float m_animSpeed;//运动速度

	public float m_waitTime;//等待时间
	public float m_moveTime;//移动时间
	public float m_rotateSpeed;//转动速度
	
	public bool m_isSmoothRotate;//是否平滑旋转
	
	public bool m_isCameraFollow;//摄像机可以跟随该物体
	public bool m_isContinueAction;//继续动作，在触发下一个动作时候，继续该动作不停止
	
	//声音特有
	public float m_soundTime;
}
