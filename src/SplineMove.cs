using UnityEngine;

/// <summary>
/// 曲线运动，例如鱼运动等
/// </summary>
public class SplineMove : MonoBehaviour 
{
	
	public SplineController m_spline;//样条曲线运动控制器
	float m_curTime;//当前时间
	float m_timer;//计时器
	float m_phaseTime;//样条曲线阶段时间
	int m_currentNum;//当前样条曲线节点号
	public Transform[] m_points;//记录每个样条曲线节点
	
	void Start()
	{
		m_currentNum = 0;
		m_curTime = 0;
		m_timer = 0;
		m_spline.Setup(true);
	}
	
	void Update()
	{
	}
}
