using UnityEngine;

/// <summary>
/// Camera point.摄像机每个点的信息
/// </summary>
public class CameraPoint : MonoBehaviour 
{
	[Tooltip("在该点等待的时间")]
	public float m_waitTime;//在该点等待的时间
	[Tooltip("摄像机到达下个点的移动速度")]
	public float m_speedMove;//摄像机到达下个点的移动速度
	[Tooltip("摄像机到达下个点的转速")]
	public float m_speedRotate;//摄像机到达下个点的转速
	[Tooltip("是否平滑转动")]
	public bool m_isSmoothRotate;//是否平滑转动
	[Tooltip("在该点执行的动作，包括移动过程中动作")]
	public CameraAction[] m_pathAction;//在该点执行的动作，包括移动过程中动作
}
