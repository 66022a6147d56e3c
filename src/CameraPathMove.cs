/*
 * Moves the camera through the points in m_point, pausing at each for its CameraPoint m_waitTime.
 * Without a spline it lerps straight to the next point in distance / m_speedMove seconds while
 * PointRotate turns it separately. With a spline it follows the SplineController curve, stopping
 * each time one phase of the curve is covered. Start needs a SplineController on the same object
 * and a CameraPoint on every point. LateUpdate applies the hit shake after the frame's path
 * movement.
 */
using UnityEngine;


/// <summary>
/// Camera path move.相机依次按路线运动控制
/// </summary>
public class CameraPathMove : MonoBehaviour 
{	
	
	public Transform[] m_point;//记录每个点的数组
	public float m_waitTimer;//等待计时器 .移动之前需要等待的时间
	public float m_waitActionTimer;//等待动作时间
	public float m_moveTimer;//移动计时器
	public float m_rotateTimer;//旋转计时器.
	float m_timeToNextPoint;//相机到达下一个点需要的时间
	public float m_timeToFinishRotate;//完成当前点到下一点的旋转需要的时间
	

	public int m_actionTimes;//执行动作计数器，当执行动作超过一次后，计数开始
	public float m_timer;//执行动画用到的计时器
	public float m_splineTimer;//样条曲线移动计时器
	public float m_phaseTime;//每经过一个点需要的阶段时间
	public float m_splinePhaseTimer;//自动闭合曲线每次经过一个点需要的阶段时间
	
	public float m_hitShakeTimer;//当角色被攻击一次后记录时间
	public float[] m_hitShakeRange;//记录受击动作时间范围
	public float[] m_hitSpeed;//记录被击打过程运动速度
	public int m_currentHitShakeNum; //当前受击动作
	
	public bool m_isMove;//是否移动
	public bool m_isRotate;//是否旋转该点
	public bool m_isHitShake;//被击打了一次	 
	
	[Tooltip("当前点的上的信息")]
	public CameraPoint m_currentPointInfo;//当前点的信息
	public int m_currentPointNum;//当前移动到的点
	
	public SplineController m_splineController;//样条曲线控制器
	public bool m_isOpenSpline;//是否开启
	
	void Start()
	{
		m_splineController = gameObject.GetComponent<SplineController>();
		m_splineController.Setup(true);
		if (m_isOpenSpline)
		{
			// In spline mode the curve's own transforms replace the Inspector list, so indices
			// match curve segments.
			m_point = m_splineController.mTransforms;//将每个点赋给相机路径上的点
		}
		m_currentPointNum = 0;
		transform.position = m_point[m_currentPointNum].position;
		transform.rotation = m_point[m_currentPointNum].rotation;
		m_timer = 0;
		m_waitTimer = 0;
		m_waitActionTimer = 0;
		m_isMove = false;
		m_isRotate = false;
		m_currentPointInfo = m_point[m_currentPointNum].GetComponent<CameraPoint>();
		// Example: 5 points give 0.2 per segment on a closed curve and 0.25 on an open one.
		m_phaseTime = 1.0f / (m_splineController.AutoClose ? m_point.Length : m_point.Length - 1);
		TestError();
	}
	
	void Update()
	{
		// The wait timer runs every frame and is reset on arrival at a point, so it measures time
		// spent there.
		m_waitTimer += Time.deltaTime;
		Move();
		PointRotate();
	}
	
	//后更新
	void LateUpdate()
	{
		if (m_isHitShake)
		{
			HitShake();
		}
	}
	
	void Move()
	{
		if (!m_isOpenSpline)
		{
			PointMove();
		}
		else
		{
			// Once the wait is over the flag stays true until SplineMove arrives at the next
			// point.
			if (m_waitTimer >= m_currentPointInfo.m_waitTime)
			{
				m_isMove = true;
			}
			if (m_isMove)
			{
				SplineMove();
			}
		}
	}
	
	void PointRotate()
	{
		if (m_isRotate)
		{
			m_rotateTimer += Time.deltaTime;
			// Lerp clamps, so the camera holds the next point's rotation once m_rotateTimer passes
			// the turn time.
			transform.rotation = Quaternion.Lerp(m_point[m_currentPointNum].rotation, m_point[m_currentPointNum+1].rotation, m_rotateTimer / m_timeToFinishRotate);
			if (m_rotateTimer > m_timeToFinishRotate)
			{
				m_isRotate = false;
				m_rotateTimer = 0;
			}
		}
	}
	
	void PointMove()
	{
		if (m_isMove)
		{
			m_moveTimer += Time.deltaTime;
			transform.position = Vector3.Lerp(m_point[m_currentPointNum].position, m_point[m_currentPointNum+1].position, m_moveTimer / m_timeToNextPoint);
			if (m_moveTimer >= m_timeToNextPoint)
			{
				m_isMove = false;
				m_isRotate = false;
				//重置计时器
				m_moveTimer = 0;
				m_currentPointNum ++;
				m_currentPointInfo = m_point[m_currentPointNum].GetComponent<CameraPoint>();
				
				m_waitTimer = 0;
			}
		}
		else
		{
			// Movement stops at the last point, since there is no next point to move to.
			if (m_waitTimer >= m_currentPointInfo.m_waitTime && m_currentPointNum < m_point.Length -1)
			{
				//获取两点间的距离
				float distance = Vector3.Distance(m_point[m_currentPointNum].position, m_point[m_currentPointNum+1].position);
				//测试
				TestError();
				// Example: 10 units at m_speedMove 2 take 5 seconds.
				m_timeToNextPoint = distance / m_currentPointInfo.m_speedMove;
				//在移动前判断，如果当前点不是平滑旋转，则需要先获取到下一点需要的时间，保证在下一点正好转完运动的方向
				if (!m_currentPointInfo.m_isSmoothRotate)
				{
					GetTimeToFinishRotate();//获取旋转时间
				} 
				else
				{
					//该点是平滑节点，则旋转和运动同步
					m_timeToFinishRotate = m_timeToNextPoint;
				}
					
				m_moveTimer = 0;
				m_rotateTimer = 0;
				m_isMove = true;
				m_isRotate = true;
				
				print("旋转时间    " + m_timeToFinishRotate);
				print("运动到下个点需要的时间：  " + m_timeToNextPoint);
			}
		}
	}
	
	//样条曲线运动
	void SplineMove()
	{
		// m_splineTimer is the normalised curve position; a closed curve wraps by subtracting 1,
		// an open one stops at the end.
		if (m_splineTimer >= 1)
		{
			if (m_splineController.AutoClose)
			{
				m_splineTimer -= 1;
			}
			else
			{
				return;
			}
		}
		// Here m_speedMove is a fraction of the whole curve per second, not units: 0.1 takes 10
		// seconds for the full curve.
		m_splineTimer += Time.deltaTime * m_currentPointInfo.m_speedMove;
		m_splinePhaseTimer += Time.deltaTime * m_currentPointInfo.m_speedMove;
		transform.position = m_splineController.getPointAtTime(m_splineTimer);
		if (m_splinePhaseTimer >= m_phaseTime)
		{
			m_isMove = false;
			
			// The overshoot is kept so phase arrivals stay in step with the curve timer.
			m_splinePhaseTimer -= m_phaseTime;
			m_waitTimer = 0;
			
			m_currentPointNum ++;
			
			//最后一个点
			if (m_currentPointNum > m_point.Length - 1)
			{
				//如果是闭合的
				if (m_splineController.AutoClose)
				{
					m_currentPointNum = 0;
				}
				else
				{
					// On an open curve the index stays past the end and m_currentPointInfo keeps
					// the last point.
					return;
				}
			}
			m_currentPointInfo = m_point[m_currentPointNum].GetComponent<CameraPoint>();
		}
		
		if (m_currentPointNum < m_point.Length - 1)
		{
			transform.rotation = Quaternion.Lerp(m_point[m_currentPointNum].rotation, 
			                                     m_point[m_currentPointNum+1].rotation, m_splinePhaseTimer / m_phaseTime);
		}
		else if (m_splineController.AutoClose)
		{
			transform.rotation = Quaternion.Lerp(m_point[m_point.Length - 1].rotation, 
			                                     m_point[0].rotation, m_splinePhaseTimer / m_phaseTime);
		}
	}
	
	//获取点击到上一个点的旋转时间
	void GetTimeToFinishRotate()
	{
		//获取角度之差最大的角度
		float x = Mathf.Abs(Mathf.DeltaAngle(m_point[m_currentPointNum].eulerAngles.x, m_point[m_currentPointNum + 1].eulerAngles.x));
		float y = Mathf.Abs(Mathf.DeltaAngle(m_point[m_currentPointNum].eulerAngles.y, m_point[m_currentPointNum + 1].eulerAngles.y));
		if (y > x)
		{
			x = y;
		}
		y = Mathf.Abs(Mathf.DeltaAngle(m_point[m_currentPointNum].eulerAngles.z, m_point[m_currentPointNum + 1].eulerAngles.z));
		if (y > x)
		{
			x = y;
		}
		// m_speedRotate is degrees per second: a 45 degree turn at 90 gives 0.5 s.
		m_timeToFinishRotate = x / m_currentPointInfo.m_speedRotate;
	}
	#region 测试
	//测试
	void TestError()
	{
		// Logs the one-based point number when its move speed is zero or negative; nothing else
		// changes.
		if (m_currentPointInfo.m_speedMove <= 0)
		{
			Debug.LogError((m_currentPointNum + 1) + "点速度错误");
			return;
		}
	}
	#endregion
	#region character effect
	//角色被打动作
	void HitShake()
	{
		// Each stage runs until its timer, scaled by m_hitSpeed, reaches 1; m_hitSpeed needs at
		// least as many entries as m_hitShakeRange.
		m_hitShakeTimer += Time.deltaTime * m_hitSpeed[m_currentHitShakeNum];
		// The target is rebuilt from the current position each frame, so every frame raises the
		// height by m_hitShakeRange times the stage timer.
		transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y + m_hitShakeRange[m_currentHitShakeNum], transform.position.z), m_hitShakeTimer);
		if (m_hitShakeTimer >= 1)
		{
			m_currentHitShakeNum ++;
			m_hitShakeTimer = 0;
			if (m_currentHitShakeNum >= m_hitShakeRange.Length)
			{
				// After the last stage the effect stops and resets to stage 0 for the next hit.
				m_isHitShake = false;
				m_currentHitShakeNum = 0;
			}
		}
	}
	//角色受击效果
	void ContinuouslyShaking()
	{
		
	}
	
	//黑屏效果
	void Fade()
	{
		
	}
	//闪烁效果
	void Flash()
	{
		
	}
	#endregion
	
}
