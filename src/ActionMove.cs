/*
 * Drives one scripted object along waypoints found under the transform passed to SetInfo. It moves
 * either in straight segments between children p1, p2, … or along a spline through the points
 * under a SplinePoint child. SetInfo must run before Start, which reads the ActionStartPointInfo
 * to pick the mode, places the object on the first point and schedules the next object. Update
 * alternates between waiting at the current point for its m_waitTime and moving to the next over
 * its m_moveTime, with PointMove or SplineMove advancing the index. Each reached point's
 * ActionPathPointInfo sets the character animator; at the last point the object stops and, unless
 * m_isEndAvaliable, is destroyed after one second.
 */
using UnityEngine;
using System.Collections;

public class ActionMove : MonoBehaviour
{	
	/// <summary>
	/// Waypoint transforms in p1, p2, … order, filled by InitPath; left empty in spline mode.
	/// </summary>
	private ArrayList m_path = new ArrayList();//存储运动的点路坐标
	private ActionStartPointInfo m_actionStartInfo;//动作开始时的特有信息
	bool m_isMove;//是否开始运动
	/// <summary>
	/// Start point transform given to SetInfo; its children p1… or SplinePoint hold the path.
	/// </summary>
	Transform m_info;
	
	float m_waitTime;//在起始点等待的时间
	float m_timerWait;//等待计时器
	/// <summary>
	/// Seconds since leaving the current point; reset to 0 when motion starts and compared with the
	/// point's m_moveTime to detect arrival.
	/// </summary>
	public float m_timerMove;//移动计时器
	/// <summary>
	/// Seconds a non-smooth point takes to turn to the next point's rotation, set by
	/// GetTimeToFinishRotate before each such move.
	/// </summary>
	float m_finishRotateTime;//完成旋转需要的时间
	float m_moveSpeed;//物体移动的速度
	/// <summary>
	/// Index of the point the object is at or leaving; segment i runs from point i to point i+1.
	/// </summary>
	int m_currentPointNum;//当前运动的点
	float m_timerSound;//声音计时器
	
	//动画系统
	ActionPathPointInfo m_pathPointInfo;
	Animator m_anim;//动画
	AnimatorHashID m_hash;//动画信息
	
	//曲线运行系统
	SplineController m_spline;//曲线运动控制器
	/// <summary>
	/// Normalised position on the whole spline, 0 at the first point; each completed move adds one
	/// m_splinePhaseTime.
	/// </summary>
	float m_splineCurTime;//曲线当前时间
	float m_splinePhaseTime;//曲线每个阶段运行的时间
	int m_splineNum;//曲线点的个数
	Transform[] m_splinePoint;//将曲线外面点装进对应数组
	ArrayList m_splineArr = new ArrayList();//将曲线外面点装进对应数组
	float m_timerSpline;//曲线计时器
	bool m_isEnd;//是否结束运动
	
	void Start()
	{
		m_currentPointNum = 0;
		
		// Only one of m_path and m_splineArr gets filled, and the rest of Start and Update read
		// the list matching m_isOpenSpline.
		if (!m_actionStartInfo.m_isOpenSpline)//不开启样条曲线运动
		{
			InitPath(); 	
		}
		else//开启样条曲线运动
		{
			InitSpline();
		}
		
		//设置物体起始点
		if (m_actionStartInfo.m_isOpenSpline)//开启样条曲线运动
		{
			// Requires at least a p1 point; the object takes that point's pose and wait time.
			transform.position = ((Transform) m_splineArr[m_currentPointNum]).transform.position;
			transform.rotation = ((Transform)m_splineArr[m_currentPointNum]).transform.rotation;
			m_waitTime = ((Transform) m_splineArr[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_waitTime;
		}
		else
		{
			transform.position = ((Transform) m_path[m_currentPointNum]).position;
			transform.rotation = ((Transform)m_path[m_currentPointNum]).rotation;
			m_waitTime = ((Transform) m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_waitTime;
		}
		
		//生成下一个物体
		if (m_actionStartInfo.m_nextObjectInfo != null)
		{
			//设置错误
			if (m_actionStartInfo.m_nextObjectCreateTime < 0)
			{
				Debug.LogError("TimeError");
			}
			// ActionManager's coroutine receives the delay and the next start point's transform; a
			// negative delay is logged above but still passed on.
			StartCoroutine(ActionManager.instance.GenerateNextObject(m_actionStartInfo.m_nextObjectCreateTime, m_actionStartInfo.m_nextObjectInfo));
		}
		
		if (m_actionStartInfo.m_objectType == ObjectType.character)
		{
			// Needs a GameObject tagged GameController carrying AnimatorHashID, which supplies the
			// m_state parameter passed to SetInteger.
			m_hash = GameObject.FindGameObjectWithTag("GameController").GetComponent<AnimatorHashID>();
			m_anim = GetComponent<Animator>();
			if (m_actionStartInfo.m_isOpenSpline)
			{
				m_anim.SetInteger(m_hash.m_state, (int)m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_actionType);
				m_anim.speed = m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_animSpeed;
			}
			else
			{
				m_anim.SetInteger(m_hash.m_state, (int)((Transform) m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_actionType);
				m_anim.speed = ((Transform) m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_animSpeed;
			}
		}
		else if (m_actionStartInfo.m_objectType == ObjectType.sound)
		{
			gameObject.GetComponent<AudioSource>().Play();
		}	
		
		// In spline mode this is always false; a single straight point has no segment for
		// PointMove to read.
		m_isEnd = !m_actionStartInfo.m_isOpenSpline && m_path.Count == 1;//只有一个点时不运动
		m_isMove = false;
	}
	
	void Update()
	{
		if (!m_isEnd)
		{
			if (!m_isMove)
			{
				
				// Wait phase: time accumulates at the current point until its m_waitTime passes,
				// then motion starts.
				m_timerWait += Time.deltaTime;
				if (m_timerWait >= m_waitTime)
				{
					m_timerMove = 0;
					m_isMove = true;
					//重置等待时间
					m_timerWait = 0;
					
					if (!m_actionStartInfo.m_isOpenSpline)
					{
						//在移动前判断，如果当前点不是平滑旋转，则需要先获取到下一点需要的时间，保证在下一点正好转完运动的方向
						if (!((Transform)m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_isSmoothRotate
							&& m_currentPointNum < m_path.Count - 1)
						{
							// The index guard is needed because the last point has no successor;
							// smooth points instead rotate over the whole move time.
							GetTimeToFinishRotate();
						}
					}
				}
			}
			else
			{
				if (m_actionStartInfo.m_isOpenSpline)
				{
					SplineMove();
				}
				else
				{
					PointMove();
				}
			}
		}
	}
	
	
	//曲线运动
	void InitSpline()
	{
		Transform splineRoot = m_info.FindChild("SplinePoint");
		
		//如果当前情况是在有曲线运动时运行
		if (splineRoot != null)
		{
			// SplineController is added at runtime and configured from the found points before
			// Setup.
			gameObject.AddComponent<SplineController>();
			m_spline = GetComponent<SplineController>();
			m_spline.SplineRoot = splineRoot.gameObject;
			
			//获取点
			int i = 0;
			// Points must be direct children named p1, p2, … with no gaps; the search stops at the
			// first missing name.
			Transform point = splineRoot.FindChild("p" + (i + 1));
			if (point == null)
			{
				return;
			}
			while (point != null)
			{
				m_splineArr.Add(point);
				i ++;
				point = splineRoot.FindChild("p" + (i + 1));
			}
			m_splineCurTime = 0;//重置曲线时间
			m_timerSpline = 0;//重置计时器
			m_splinePoint = new Transform[m_splineArr.Count];
			m_splineNum = 0;
			for (int j = 0; j < m_splineArr.Count; j ++)
			{
				m_splinePoint[j] = (Transform)m_splineArr[j];
			}
			m_spline.mTransforms = m_splinePoint;
			m_spline.AutoClose = m_actionStartInfo.m_isSplineClose;//设置是否闭合
			if (m_spline.AutoClose)
			{
				// Example: 4 points closed give 0.25 per segment including the closing one; open
				// they give 1/3 per segment.
				m_splinePhaseTime = 1.0f / m_splinePoint.Length;
			}
			else
			{
				m_splinePhaseTime = 1.0f / (m_splinePoint.Length - 1);
			}
			//让SplineController 根据我们的位置设置开始
			m_spline.Setup(true);
		}
	}
	
	//传入信息
	public void SetInfo(Transform t)
	{
		// Must be called before Start; it supplies both the waypoint root and the start settings.
		m_info = t;
		m_actionStartInfo = t.GetComponent<ActionStartPointInfo>();
	}
	
	//将途径点放入数组
	void InitPath()
	{
		int i = 0;
		Transform point = m_info.FindChild("p" + (i + 1));
		print(point);
		if (point == null)
		{
			return;
		}
		// Collects p1, p2, … until the first missing name, so p4 is ignored if p3 is absent.
		while (point != null)
		{
			
			m_path.Add(point);
			i ++;
			point = m_info.FindChild("p" + (i + 1));
		}
	}
	
	//样条曲线运动
	void SplineMove()
	{
		
		// moveTime comes from the point being left, so each point sets the duration of the segment
		// after it.
		float moveTime = m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_moveTime;
		m_timerMove += Time.deltaTime;
		// Advances the curve so one phase is covered in moveTime seconds; e.g. moveTime 2 and
		// phase 0.25 add 0.125 per second.
		m_splineCurTime += Time.deltaTime / moveTime * m_splinePhaseTime;
		transform.position = m_spline.getPointAtTime(m_splineCurTime);//根据时间获取到曲线上相应点的坐标
		if (m_timerMove >= moveTime)
		{
			m_isMove = false;
			// After arrival the next frame begins this point's wait; the end and wrap cases are
			// checked first.
			m_currentPointNum ++;
			//最后一个点
			if (m_currentPointNum == m_splinePoint.Length - 1 && !m_actionStartInfo.m_isSplineClose)
			{
				if (m_actionStartInfo.m_objectType == ObjectType.character)
				{
					m_anim.SetInteger(m_hash.m_state, (int)m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_actionType);
					m_anim.speed = m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_animSpeed;
				}
				m_isEnd = true;
				if (!m_actionStartInfo.m_isEndAvaliable)
				{
					Destroy(gameObject, 1.0f);
				}
			}
			else if (m_currentPointNum >= m_splinePoint.Length)//如果是闭合的曲线
			{
				if (m_spline.AutoClose)
				{
					m_currentPointNum = 0;
					m_timerMove = 0;
					m_waitTime = m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_waitTime;
					m_splineCurTime = 0;
					//动画播放设置
					if (m_actionStartInfo.m_objectType == ObjectType.character)
					{
						m_anim.SetInteger(m_hash.m_state, (int)m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_actionType);
						m_anim.speed = m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_animSpeed;
					}
				}
			}
			else
			{
				m_waitTime = m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_waitTime;
				if (m_actionStartInfo.m_objectType == ObjectType.character)
				{
					m_anim.SetInteger(m_hash.m_state, (int)m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_actionType);
					m_anim.speed = m_splinePoint[m_currentPointNum].GetComponent<ActionPathPointInfo>().m_animSpeed;
				}
			}
		}
		// Rotation uses the same move timer: between the current and next point, or from the last
		// point back to the first on a closed spline.
		if (m_currentPointNum < m_splinePoint.Length - 1)
		{
			transform.rotation = Quaternion.Lerp(m_splinePoint[m_currentPointNum].rotation, 
			                                     m_splinePoint[m_currentPointNum+1].rotation, m_timerMove / moveTime);
		}
		else if (m_spline.AutoClose)
		{
			transform.rotation = Quaternion.Lerp(m_splinePoint[m_splinePoint.Length - 1].rotation, 
			                                     m_splinePoint[0].rotation, m_timerMove / moveTime);
		}
	}

	//直线的移动
	void PointMove()
	{
		float moveTime = ((Transform) m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_moveTime;

		m_timerMove += Time.deltaTime;	
		// Vector3.Lerp clamps its factor, so the position rests on the next point once the timer
		// passes moveTime.
		transform.position = Vector3.Lerp(((Transform)m_path[m_currentPointNum]).transform.position, ((Transform)m_path[m_currentPointNum+1]).transform.position, m_timerMove / moveTime);
		bool isSmoothRotate = ((Transform)m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_isSmoothRotate;
		// Smooth points turn over the whole move; others turn within m_finishRotateTime and then
		// hold, since Quaternion.Lerp also clamps.
		if (isSmoothRotate)
		{
			transform.rotation = Quaternion.Lerp(((Transform)m_path[m_currentPointNum]).transform.rotation, 
			                                     ((Transform)m_path[m_currentPointNum+1]).transform.rotation, m_timerMove / moveTime);
		}
		else 
		{
			//在m_finishRotateTime秒内转动完成
			transform.rotation = Quaternion.Lerp(((Transform)m_path[m_currentPointNum]).transform.rotation, 
			                                     ((Transform)m_path[m_currentPointNum+1]).transform.rotation, m_timerMove / m_finishRotateTime);
		}
		if (m_timerMove >= moveTime)
		{
			m_isMove = false;
			
			m_currentPointNum++;
			// Arriving at the last index ends the path, so index+1 is never read past the list.
			if (m_currentPointNum >= m_path.Count - 1)
			{
				m_isEnd = true;
				
				if (m_actionStartInfo.m_objectType == ObjectType.character)
				{
					print(m_currentPointNum);
					m_anim.SetInteger(m_hash.m_state, (int)((Transform) m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_actionType);
					m_anim.speed = ((Transform) m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_animSpeed;
				}
				if (!m_actionStartInfo.m_isEndAvaliable)
				{
					Destroy(gameObject, 1.0f);
				}

			}
			else 
			{
				//重置数据
				m_waitTime = ((Transform) m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_waitTime;
				
				//动画设置
				if (m_actionStartInfo.m_objectType == ObjectType.character)
				{
					m_anim.SetInteger(m_hash.m_state, (int)((Transform) m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_actionType);
					m_anim.speed = ((Transform) m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_animSpeed;
				}
			}
		}
	}
	
	//获取点击到上一个点的旋转时间
	void GetTimeToFinishRotate()
	{

		// Largest per-axis Euler difference, each taken the short way by DeltaAngle; e.g. yaw 350
		// to 20 counts as 30 degrees.
		float x = Mathf.Abs(Mathf.DeltaAngle(((Transform)m_path[m_currentPointNum]).transform.eulerAngles.x, ((Transform) m_path[m_currentPointNum + 1]).transform.eulerAngles.x));
		float y = Mathf.Abs(Mathf.DeltaAngle(((Transform)m_path[m_currentPointNum]).transform.eulerAngles.y, ((Transform) m_path[m_currentPointNum + 1]).transform.eulerAngles.y));
		if (y > x)
		{
			x = y;
		}
		y = Mathf.Abs(Mathf.DeltaAngle(((Transform) m_path[m_currentPointNum]).transform.eulerAngles.z, ((Transform)m_path[m_currentPointNum + 1]).transform.eulerAngles.z));
		if (y > x)
		{
			x = y;
		}
		// m_rotateSpeed is degrees per second: 30 degrees at 60 gives 0.5 s. A zero speed gives an
		// infinite time, so the lerp factor stays 0.
		m_finishRotateTime = x / ((Transform)m_path[m_currentPointNum]).GetComponent<ActionPathPointInfo>().m_rotateSpeed;
	}
}
