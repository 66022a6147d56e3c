/*
 * Holds the tuning for one waypoint, read by EnemyMovement: how long an enemy stays there, and
 * relative weights for its poses, which are summed, so they need not add to 1. It also holds the
 * chance of squat-running to the next point and an optional camera follow.
 */
using UnityEngine;

public class EnemyPathPoint : MonoBehaviour {

	[Tooltip("敌人AI在该点停留的时间")] public float m_waitTime = 0.0f;
	[Tooltip("敌人AI在该点蹲射的概率")] public float m_squatShootRate = 0.0f;
	[Tooltip("敌人AI在该点蹲着瞄准的概率")] public float m_squatAimRate = 0.0f;
	[Tooltip("敌人跑到下个点蹲跑的概率，蹲跑概率与站立跑概率之和为1")] public float m_squatRunRate = 0.0f;
	[Tooltip("敌人在该点站立左射的概率")] public float m_shootLeftRate = 0.0f;
	[Tooltip("敌人在该点站立右射的概率")] public float m_shootRightRate = 0.0f;
	[Tooltip("站立左瞄准的概率")] public float m_standAimLeftRate = 0.0f;
	[Tooltip("站立右瞄准的概率")] public float m_standAimRightRate = 0.0f;
	[Tooltip("敌人在该点朝左蹲躲避的概率")] public float m_squatHideLeftRate = 0.0f;
	[Tooltip("敌人在该点朝右蹲躲避的概率")] public float m_squatHideRightRate = 0.0f;
	[Tooltip("站立朝左躲避的概率")] public float m_standHideLeftRate = 0.0f;
	[Tooltip("站立朝右躲避的概率")] public float m_standHideRightRate = 0.0f;

	[Tooltip("摄像机是否跟随")] public bool m_isCameraFollow = false;
	/// <summary>
	/// Seconds passed to SceneManager.SetCameraFollow when an enemy arrives at this point.
	/// </summary>
	[Tooltip("摄像机跟随的时间")] public float m_cameraTime = 0.0f;
}
