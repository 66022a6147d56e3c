/*
 * Holds per-point camera action settings: a delay before the action, its type and a count.
 */
using UnityEngine;

/// <summary>
/// Camera action.每个点有多个动作
/// </summary>
public class CameraAction : MonoBehaviour 
{
	[Tooltip("过多长时间后执行动画")]
	public float m_timeAfterDoAction;//过多长时间后执行动画
	[Tooltip("执行动作类型")]
	public CameraActionType m_cameraActionType;
	[Tooltip("执行动作次数")]
	public int m_num;
	
}
