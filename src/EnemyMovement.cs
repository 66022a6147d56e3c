/*
 * Drives one spawned enemy soldier. It first walks a scripted route of waypoints, then wanders a
 * second set of points in random order. At each stop it plays weighted random combat poses until
 * that point's wait time runs out. Update runs the move/stop state machine, periodic target
 * re-selection, the head info panel and the grenade and rocket cooldowns. The grenade, rocket and
 * reload coroutines set m_isLock so Update neither picks new poses nor re-routes. While locked,
 * the next point is only stored and the coroutine re-issues the route on release. SetInfo must run
 * before Start, which reads the spawn point and its child waypoints.
 */
using UnityEngine;
using System.Collections;

public class EnemyMovement : MonoBehaviour {

	/// <summary>
	/// Spawn point settings; Start copies its grenade and rocket permissions, and SetInfo replaces
	/// this with the component on the spawn transform.
	/// </summary>
	public EnemyStartPosition m_enemyStartPosition;
	private Camera m_camera;
	private Camera m_uicamera;
	private bool m_isShowSelfInfo = false;
	private float m_hideInfoTime = 1.0f;
	private float m_timerInfo = 0.0f;
	/// <summary>
	/// UI slot index taken from FightUIManager; -1 means no slot is held, and Update releases the
	/// slot and resets this to -1 once m_hideInfoTime has passed.
	/// </summary>
	public int m_infoNum = -1;

	private GameObject m_player;
	private NavMeshAgent m_nav;
	/// <summary>
	/// Scripted route, filled from children p1, p2, ... of the spawn transform and walked in order
	/// once.
	/// </summary>
	public System.Collections.ArrayList m_movePathPoint = new System.Collections.ArrayList();
	/// <summary>
	/// Wander route from children x1, x2, ...; after the scripted route ends, points are chosen
	/// from here at random for the rest of the enemy's life.
	/// </summary>
	public System.Collections.ArrayList m_strollPathPoint = new System.Collections.ArrayList();
	private Animator m_anim;
	private float m_timer = 0.0f;
	private bool m_isMove = false;
	/// <summary>
	/// Index into whichever list m_isPathToStroll selects; the grenade and rocket coroutines use it
	/// to resume the route after a lock.
	/// </summary>
	private int m_currentPoint = 0;
	private bool m_isPathToStroll = false;
	[Tooltip("小怪出生点的ID，为隶属于boss的小怪做的标记")]public int m_id = 0;

	public GameObject m_target = null;//敌人击打的目标
	[Tooltip("手雷预制体")] public GameObject m_bombPrefab;//手雷预制体
	[Tooltip("火箭筒预制体")] public GameObject m_rocketPrefab;//火箭筒预制体
	[Tooltip("过多长时间更换打击目标")] public float m_timeToChangeTarget;//过多长时间更换对人的打击
	[Tooltip("更新目标的计时器")] private float m_timerChangeTarget = 0.0f;//时间计时器
	private bool m_isRandomAction = false;

	[Tooltip("能否扔手雷")]private bool m_isCanBomb = false;
	[Tooltip("手雷冷却时间")] public float m_bombCoolDownTime = 30.0f;
	private float m_timerBombCoolDown = 0.0f;

	[Tooltip("能否发射火箭筒")]private bool m_isCanRocket = false;
	[Tooltip("火箭筒冷却时间")] public float m_rocketCoolDownTime = 30.0f;
	[Tooltip("火箭筒冷却计时器")] private float m_timerRocketCoolDown = 0.0f;

	private bool m_isLock = false;//锁住敌人,当敌人在换弹或扔手雷时锁住他,使其他函数无效
	public float m_throwBombTime;
	public float m_launchRocketTime;

	private EnemyPathPoint m_currentPointInfo;
	/// <summary>
	/// The point just left; its m_squatRunRate decides how the enemy runs to the next point.
	/// </summary>
	private EnemyPathPoint m_tempPointInfo;
	/// <summary>
	/// Written only when the route advances while locked; ChangeMagazine reads it to resume moving.
	/// </summary>
	private Vector3 m_tempDestination;//当行动完毕后敌人朝向目标跑去

	[Tooltip("射击持续时间")] public float m_timeShoot = 5.0f;//射击的持续时间
	[Tooltip("隐蔽持续时间")] public float m_timeHide = 3.0f;//躲避时间
	[Tooltip("瞄准持续时间")] public float m_timeAim = 2.0f;//瞄准时间
	public Vector3 m_bombOffset;//扔手雷偏移量
	[Tooltip("是否开启随机动画")] private bool m_isStartRandomAction = false;
	[Tooltip("动作计时器")] private float m_timerAction = 0.0f;
	/// <summary>
	/// Duration of the current pose; RandomAction and SniperAction set it, and Update picks the
	/// next pose when m_timerAction reaches it.
	/// </summary>
	private float m_currentActionTime = 0.0f;

	private Transform[] m_bones;//ragdoll
	private EnemyShoot m_shoot;
	public Transform m_muzzle;//枪口位置
	public Transform m_bombCreatePos;

	public GameObject m_rocket;//火箭筒
	private AnimatorHashID m_hash;

	private Transform m_info;

	private bool m_isThrow = false;//是否投过手雷

	public bool m_isSniperGun = false;//是否是狙击手
	/// <summary>
	/// For snipers this toggles each pose; while true, Update keeps the enemy turned toward the
	/// target on the horizontal plane.
	/// </summary>
	private bool m_isCurrentAnim = false;//当前动画是否是瞄准动画

	private EnemyHumanHealth m_health;

	/// <summary>
	/// Needs m_info from SetInfo and at least one p child, since the first destination is
	/// m_movePathPoint[0].
	/// </summary>
	void Start () 
	{
		m_shoot = gameObject.GetComponent<EnemyShoot>();
		m_health = GetComponent<EnemyHumanHealth>();

		m_isCanBomb = m_enemyStartPosition.m_isCanBomb;
		m_isCanRocket = m_enemyStartPosition.m_isCanRocket;

		m_nav = gameObject.GetComponent<NavMeshAgent>();
		m_anim = gameObject.GetComponent<Animator>();
		EndRagdoll();

		m_hash = GameObject.FindGameObjectWithTag("GameController").GetComponent<AnimatorHashID>();//获取动画状态机

		InitPathPoint();

		m_isMove = true;
		RunAnim();
		m_currentPoint = 0;
		m_currentPointInfo = ((GameObject)m_movePathPoint[0]).GetComponent<EnemyPathPoint>();
		m_nav.SetDestination(((GameObject)m_movePathPoint[0]).transform.position);
		m_isPathToStroll = false;
		// Starts SceneManager's GenerateNextEnemy coroutine with this spawn point's timing values.
		SceneManager.Instance.StartCoroutine(SceneManager.Instance.GenerateNextEnemy(m_enemyStartPosition.m_timeToGenerateNextEnemy,m_enemyStartPosition.m_timeEnemy));

		m_isRandomAction = true;
		m_isLock = false;
		m_timerChangeTarget = 0.0f;
		m_timer = 0.0f;
		m_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		m_uicamera = GameObject.Find("FightUI Root/Camera").GetComponent<Camera>();
		m_player = GameObject.FindGameObjectWithTag("Player");
		if(m_player == null)
		{
			Debug.LogError("无法找到玩家");
		}
	}

	/// <summary>
	/// Shows the head panel for m_hideInfoTime seconds after the latest call; repeated calls
	/// restart the timer and keep the same slot, because a new slot is requested only while
	/// m_infoNum is -1.
	/// </summary>
	public void StartShowHeadInfo()
	{
		m_isShowSelfInfo = true;
		m_timerInfo = 0.0f;
		if(m_infoNum < 0)
		{
			m_infoNum = FightUIManager.instance.GetAvailableInfo();
		}
	}

	public void SetInfo(Transform t)
	{
		m_info = t;
		m_enemyStartPosition = t.GetComponent<EnemyStartPosition>();
	}

	public Transform GetInfo()
	{
		return m_info;
	}

	void Update () 
	{
		if(m_isShowSelfInfo)
		{
			m_timerInfo += Time.deltaTime;
			ShowInfoPanel();
			if(m_timerInfo >= m_hideInfoTime)
			{
				m_isShowSelfInfo = false;
				FightUIManager.instance.SetInfo(false,m_infoNum);
				m_infoNum = -1;
			}
		}

		m_timerChangeTarget += Time.deltaTime;
		// A null target forces re-selection on every frame until UpdateTarget finds one.
		if(m_target == null ||m_timerChangeTarget >= m_timeToChangeTarget)//判断计时器，是否找新的攻击对象
		{
			UpdateTarget();//更新攻击目标
			m_timerChangeTarget = 0.0f;//重置计时器
		}

		//主运动部分
		if(m_isMove)//敌人跑动到某个点
		{
			// Arrival means the path is computed, the enemy is not locked and is within 0.5 units.
			// While locked, arrival is deferred, so a throw or reload finishes before the stop
			// begins.
			if(!m_nav.pathPending &&!m_isLock && m_nav.remainingDistance <= 0.5f)//当敌人的导航路径计算完毕且停止时
			{
				//他应该生成一个0-1概率值，根据概率值选择自己的状态(扔手雷，射击，隐蔽，瞄准)
				m_isMove = false;//运动状态置否
				m_currentActionTime = 0.0f;
				m_timer = 0.0f;
				m_isStartRandomAction = true;//开启随机动作
				// In the guide scene the first arrival on the wander route triggers a grenade
				// regardless of cooldown; m_isThrow, set inside FireInTheHole, limits this to
				// once.
				if(SceneManager.Instance.m_isGuide && m_isPathToStroll && !m_isThrow && m_isCanBomb)//如果是教学场景且扔完手雷启动协程
				{
					StartCoroutine(FireInTheHole());
				}
				if(m_currentPointInfo.m_isCameraFollow)//如果摄像机需要跟随敌人
				{
					SceneManager.Instance.SetCameraFollow(true,transform,m_currentPointInfo.m_cameraTime);
				}
			}
		}
		else//敌人不处于移动状态
		{
			m_timer += Time.deltaTime;
			if(m_timer >= m_currentPointInfo.m_waitTime)//当他走动的计时器到了时间时，更换寻路的点并且更新动画
			{
				m_isMove = true;

				// Keeps the point just left before m_currentPointInfo moves on, so the run style
				// uses its squat-run rate.
				m_tempPointInfo = m_currentPointInfo;

				//如果第一条路径没有到底
				if(!m_isPathToStroll)
				{
					m_currentPoint ++;
					// Scripted route exhausted: switch to the wander route at x1 and return,
					// skipping the pose and cooldown steps for this frame.
					if(m_currentPoint >= m_movePathPoint.Count)//如果他完成了第一条路线，则开始第二条的寻路点
					{
						m_isPathToStroll = true;//进入第二条路线
						m_currentPoint = 0;
						m_currentPointInfo = ((GameObject)m_strollPathPoint[m_currentPoint]).GetComponent<EnemyPathPoint>();
						// When locked, only the destination is stored; m_isMove is already true,
						// so the coroutine re-routes the enemy when it unlocks.
						if(!m_isLock)
						{
							m_shoot.StopAnimAndDestroyRedLine();
							m_nav.SetDestination(((GameObject)m_strollPathPoint[m_currentPoint]).transform.position);//填入下个寻路点
							m_isStartRandomAction = false;//在跑动阶段关闭动作
							RunStyle(m_tempPointInfo.m_squatRunRate);
						}
						else
						{
							m_tempDestination = ((GameObject)m_strollPathPoint[m_currentPoint]).transform.position;
						}

						return;
					}
					m_currentPointInfo = ((GameObject)m_movePathPoint[m_currentPoint]).GetComponent<EnemyPathPoint>();
					if(!m_isLock)
					{
						m_shoot.StopAnimAndDestroyRedLine();
						m_nav.SetDestination(((GameObject)m_movePathPoint[m_currentPoint]).transform.position);//填入下个寻路点
						m_isStartRandomAction = false;//在跑动阶段关闭动作
						RunStyle(m_tempPointInfo.m_squatRunRate);
					}
					else
					{
						m_tempDestination = ((GameObject)m_movePathPoint[m_currentPoint]).transform.position;
					}
				}
				else//如果他完成了第一条寻路路线，则第二条打乱路线走
				{
					// Picks a different random wander point (see UpdateCurrentNum).
					UpdateCurrentNum();
					m_currentPointInfo = ((GameObject)m_strollPathPoint[m_currentPoint]).GetComponent<EnemyPathPoint>();
					if(!m_isLock)
					{
						m_shoot.StopAnimAndDestroyRedLine();
						m_nav.SetDestination(((GameObject)m_strollPathPoint[m_currentPoint]).transform.position);//填入下个寻路点
						m_isStartRandomAction = false;//在跑动阶段关闭动作
						RunStyle(m_tempPointInfo.m_squatRunRate);
					}
					else
					{
						m_tempDestination = ((GameObject)m_strollPathPoint[m_currentPoint]).transform.position;
					}
				}

			}
		}

		//当动作刚开启，而没有被锁住时，执行下面代码
		if(m_isStartRandomAction && !m_isLock)
		{//倒计时，敌人随机播放动作(射击，躲避，匍匐瞄准，站立瞄准)
			m_timerAction += Time.deltaTime;
			if(m_isCurrentAnim && m_target != null)
			{
				transform.LookAt(new Vector3(m_target.transform.position.x,transform.position.y,m_target.transform.position.z));
			}
			// A pose ends when m_timerAction reaches m_currentActionTime; right after arrival this
			// fires at once, because arrival reset m_currentActionTime to 0.
			if(m_timerAction >= m_currentActionTime)
			{
				if(!m_isSniperGun)
				{
					m_timerAction = 0.0f;
					RandomAction();
				}
				else
				{
					m_timerAction = 0.0f;
					SniperAction();
				}
			}
		}

		//敌人火箭筒和手雷的冷却
		if(m_isCanBomb)
		{
			m_timerBombCoolDown += Time.deltaTime;
			// Cooldowns keep counting while moving, so a grenade or rocket whose timer ran out en
			// route fires on the first frame the enemy is stopped.
			if(!m_isMove && m_timerBombCoolDown >= m_bombCoolDownTime)//如果是到达某个点而不是运动中时扔手雷
			{
				m_timerBombCoolDown = 0.0f;
				StartCoroutine(FireInTheHole());
			}
		}

		if(m_isCanRocket)
		{
			m_timerRocketCoolDown += Time.deltaTime;
			if(!m_isMove && m_timerRocketCoolDown >= m_rocketCoolDownTime)//如果是到达某个点而不是运动中时发射火箭筒
			{
				m_timerRocketCoolDown = 0.0f;
				StartCoroutine(LaunchRocket());
			}
		}




	}

	//---分界线---//
	private void ShowInfoPanel()
	{
		// Anchor 15 units above the enemy, projected by the main camera to screen space and then
		// into the UI camera's world space, with z flattened.
		Vector3 postion = transform.position + new Vector3(0.0f,15.0f,0.0f);
		Vector3 screenPoint = m_camera.WorldToScreenPoint(postion);
		screenPoint = m_uicamera.ScreenToWorldPoint(screenPoint);
		screenPoint.z = 0.0f;
			
		string name = m_enemyStartPosition.m_name;
		int level = m_enemyStartPosition.m_degree;
		Color color = m_enemyStartPosition.m_color;
		float currentBlood = m_health.GetCurrentBloodNum();
		float startBlood = m_health.GetStartHealth();
		if(startBlood <= 0.0f)
		{
			Debug.LogError(name + "开始血量为0");
		}
		// Health fraction for the bar, e.g. 30 of 120 gives 0.25.
		float value = currentBlood/startBlood;
		FightUIManager.instance.SetInfo(screenPoint,name,color,value,m_infoNum);
	}
	//狙击手动作
	private void SniperAction()
	{
		// Alternates between aiming for 4 s with the red line open and shooting for 1 s.
		if(m_isCurrentAnim)
		{
			m_isCurrentAnim = false;//站立状态调否
			m_shoot.StopAnimAndDestroyRedLine();
			m_currentActionTime = 1.0f;//动作时间
			StandShootRightAnim();
		}
		else
		{
			m_isCurrentAnim = true;
			StartCoroutine(m_shoot.StartAnimAndOpenRedLine());
			m_currentActionTime = 4.0f;
			StandAimRightAnim();
		}
	}
	private void RunStyle(float squatRunrate)
	{
		// squatRunrate 0.3 gives about 30% squat runs and 70% upright runs.
		float value = Random.value;
		if(value < squatRunrate)
		{
			SquatRunAnim();
		}
		else
		{
			RunAnim();
		}

	}

	private void UpdateCurrentNum()
	{
		// The integer Random.Range excludes its upper bound, so the step is 1 to Count-1 and, with
		// two or more points, the index always changes. Example: 4 points, index 2, step 3 gives
		// (2+3)%4 = 1.
		m_currentPoint = (m_currentPoint + Random.Range(1,m_strollPathPoint.Count))%m_strollPathPoint.Count;
	}

	/// <summary>
	/// 70% chance of the player; otherwise a 15% chance each of a random mercenary or robot. If the
	/// chosen group is empty the previous target stays, and a missing player leaves it null, which
	/// Update retries every frame.
	/// </summary>
	private void UpdateTarget()
	{
		float value = Random.value;
		if(value < 0.7f)
		{
			m_target = GameObject.FindGameObjectWithTag("Player");
		}
		else
		{
			if(Random.value < 0.5f)
			{
				GameObject[] mercenarys = GameObject.FindGameObjectsWithTag("mercenary");
				if(mercenarys.Length > 0)
					m_target = mercenarys[Random.Range(0,mercenarys.Length)];
			}
			else
			{
				GameObject[] robots = GameObject.FindGameObjectsWithTag("MercenaryRobot");
				if(robots.Length > 0)
					m_target = robots[Random.Range(0,robots.Length)];
			}
		}


	}

	/// <summary>
	/// The current point's weights are stacked into running totals a to j, and one uniform draw in
	/// [0, j] selects the slice it lands in, so the rates are relative and need not sum to 1.
	/// Example: squat shoot 0.2 and squat aim 0.3 give a = 0.2 and b = 0.5; a draw of 0.35 picks
	/// squat aim for m_timeAim seconds.
	/// </summary>
	private void RandomAction()
	{
		float a = m_currentPointInfo.m_squatShootRate;//蹲射
		float b = a + m_currentPointInfo.m_squatAimRate;//蹲瞄
		float c = b + m_currentPointInfo.m_shootLeftRate;//左射
		float d = c + m_currentPointInfo.m_shootRightRate;//右射
		float e = d + m_currentPointInfo.m_standAimLeftRate;//左瞄
		float f = e + m_currentPointInfo.m_standAimRightRate;//右瞄
		float g = f + m_currentPointInfo.m_squatHideLeftRate;//左躲避
		float h = g + m_currentPointInfo.m_squatHideRightRate;//右躲避
		float i = h + m_currentPointInfo.m_standHideLeftRate;//站立左躲
		float j = i + m_currentPointInfo.m_standHideRightRate;//站立右躲
		float value = Random.Range(0.0f,j);

		if(value > 0.0f && value < a)
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_currentActionTime = m_timeShoot;
			SquatShootAnim();
		}
		else if(value > a && value < b)
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_currentActionTime = m_timeAim;
			SquatAimAnim();
		}
		else if (value > b && value < c)
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_currentActionTime = m_timeShoot;
			StandShootRightAnim();
		}
		else if(value > c && value < d)
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_currentActionTime = m_timeShoot;
			StandShootRightAnim();
		}
		else if(value > d && value < e)
		{
			StartCoroutine(m_shoot.StartAnimAndOpenRedLine());
			m_currentActionTime = m_timeAim;
			StandAimRightAnim();
		}
		else if(value > e && value < f)
		{
			StartCoroutine(m_shoot.StartAnimAndOpenRedLine());
			m_currentActionTime = m_timeAim;
			StandAimRightAnim();
		}
		else if (value > f && value < g)
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_currentActionTime = m_timeHide;
			SquatHideLeftAnim();
		}
		else if(value > g && value < h)
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_currentActionTime = m_timeHide;
			SquatHideRightAnim();
		}
		else if(value > h && value < i)
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_currentActionTime = m_timeHide;
			StandHideLeftAnim();
		}
		else if(value > i && value < j)
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_currentActionTime = m_timeHide;
			StandHideRightAnim();
		}
		else
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_currentActionTime = 0.0f;
		}
	}

	//手雷动作
	private void FireInTheHoleAnim()
	{
		m_shoot.m_isShoot = false;
		m_anim.SetInteger(m_hash.m_state,20);
		m_anim.SetTrigger(m_hash.m_pickBombTrigger);
	}

	//掷手雷协程
	IEnumerator FireInTheHole()
	{
		if(m_target == null)
		{
			yield break;
		}
			
		if(m_isLock == true)
		{
			yield break;
		}

		// The position is captured before the warning delay, so the grenade lands where the target
		// stood then, offset by 5 on z.
		Vector3 tempTargetPostion = m_target.transform.position;
		if(m_target.transform.CompareTag("Player"))
		{
			FightUIManager.instance.BombWarning(true,tempTargetPostion);
		}
		// The guide scene gives a 0.5 s warning, otherwise 3 s; if the enemy dies or another lock
		// starts during the wait, the throw is cancelled.
		if(SceneManager.Instance.m_isGuide)
		{
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			yield return new WaitForSeconds(3.0f);
		}

		if(m_health.m_isDead || m_isLock)
			yield break;

		if(SceneManager.Instance.m_isGuide && m_isThrow == false)
		{
			m_isThrow = true;
			FightUIManager.instance.ShowGuideArrow();
		}
		m_shoot.StopAnimAndDestroyRedLine();

		//---动作部分---//
		m_isLock = true;//锁住等待状态调否，防止中断
		FireInTheHoleAnim();//开启扔手雷动作
		GameObject bomb = Instantiate(m_bombPrefab, m_bombCreatePos.position, m_bombCreatePos.rotation) as GameObject;//生成手雷
		bomb.GetComponent<EnemyBomb>().m_startPos = m_bombCreatePos.position;//更新起始位置
		// The lock covers only this 0.5 s wind-up; the bomb is launched after unlocking.
		yield return new WaitForSeconds(0.5f);
		m_isLock = false;
		bomb.GetComponent<EnemyBomb>().m_endPos = tempTargetPostion + new Vector3(0.0f,0.0f,5.0f);//更新终点位置
		bomb.GetComponent<EnemyBomb>().Move();//让生成的手雷物体投掷

		// If Update advanced the route during the lock it only stored the next point, so the route
		// is resumed here from m_currentPoint of the active list.
		if(m_isMove)//如果敌人正在运动并且被锁住了
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_nav.SetDestination(((GameObject)(m_isPathToStroll ? m_strollPathPoint : m_movePathPoint)[m_currentPoint]).transform.position);//更改初始的运动寻路点
			m_isStartRandomAction = false;
			RunStyle(m_tempPointInfo.m_squatRunRate);
		}
	}

	//换弹夹协程
	public IEnumerator ChangeMagazine()
	{
		if(m_isLock == true)//当换弹夹时被锁住，就不执行换弹夹动作
		{
			yield break;
		}
			
		m_isLock = true;
		ChangeMagazineAnim();//换弹夹动作
		yield return new WaitForSeconds(2.0f);
		// Extends the current pose by the 2 s spent reloading, so the pose timer does not run out
		// the moment the reload ends.
		m_currentActionTime += 2.0f;
		if(m_health.m_isDead)
			yield break;
		m_shoot.m_currentBulletNum = m_shoot.m_allBulletNum;//弹药替换为最大值
		m_isLock = false;
		if(m_isMove)//如果敌人正在运动并且被锁住了
		{
			m_shoot.StopAnimAndDestroyRedLine();
			// Unlike the grenade and rocket coroutines, this resumes toward m_tempDestination, the
			// point Update stored while locked.
			m_nav.SetDestination(m_tempDestination);//更改初始的运动寻路点
			m_isStartRandomAction = false;
			RunStyle(m_tempPointInfo.m_squatRunRate);
		}
	}

	private IEnumerator LaunchRocket()
	{
		//获取目标位置
		if(m_target == null)
		{
			yield break;
		}
			
		if(m_isLock)
		{
			yield break;
		}

		// As with grenades, aiming uses the position captured here: a 3 s warning, then 0.9 s
		// locked holding the launcher, then a rocket spawns at the muzzle.
		Vector3 tempTargetPosition = m_target.transform.position;
		if(m_target.transform.CompareTag("Player"))
		{
			FightUIManager.instance.RocketWarning(true,tempTargetPosition);
		}
		yield return new WaitForSeconds(3.0f);

		if(m_health.m_isDead || m_isLock)
			yield break;
		
		m_shoot.StopAnimAndDestroyRedLine();

		//持火箭筒动作
		m_rocket.SetActive(true);//显示火箭筒模型
		m_shoot.HideGun();//隐藏枪
		transform.LookAt(new Vector3(m_target.transform.position.x,transform.position.y,m_target.transform.position.z));//火箭筒对准玩家
		m_isLock = true;//锁住状态
		LaunchRocketAnim();

		//展现火箭筒逻辑
		yield return new WaitForSeconds(0.9f);//展现火箭筒时间
		m_shoot.SetGun();//显示枪械
		m_rocket.SetActive(false);//隐藏火箭筒
		GameObject rocket = Instantiate(m_rocketPrefab,m_muzzle.position,m_muzzle.rotation) as GameObject;//生成火箭筒
		rocket.transform.LookAt(tempTargetPosition);//火箭筒定位玩家并发射
		rocket.GetComponent<EnemyRocket>().Move();//发射火箭筒
		m_isLock = false;//取消锁住状态
		if(m_isMove)//如果敌人正在运动并且被锁住了
		{
			m_shoot.StopAnimAndDestroyRedLine();
			m_nav.SetDestination(((GameObject)(m_isPathToStroll ? m_strollPathPoint : m_movePathPoint)[m_currentPoint]).transform.position);//更改初始的运动寻路点
			m_isStartRandomAction = false;
			RunStyle(m_tempPointInfo.m_squatRunRate);
		}
	}

	private void LaunchRocketAnim()
	{
		m_shoot.m_isShoot = false;
		m_anim.SetInteger(m_hash.m_state,20);
		if(m_target != null)
		{
			transform.LookAt(new Vector3(m_target.transform.position.x,transform.position.y,m_target.transform.position.z));
		}
		m_anim.SetTrigger(m_hash.m_holdRocketTrigger);
	}

	/// <summary>
	/// Collects children named p1, p2, ... into m_movePathPoint, stopping at the first missing
	/// number, then x1, x2, ... into m_strollPathPoint. Names are looked up on m_info, so SetInfo
	/// must have run first, and p1 and x1 must exist.
	/// </summary>
	private void InitPathPoint()
	{
		int pointNum = 0;
		GameObject go = m_info.Find("p" + (pointNum+1)).gameObject;
		while(go != null)
		{
			m_movePathPoint.Add(go);
			pointNum ++;
			if(m_info.Find("p" + (pointNum+1)) != null)
			{
				go = m_info.Find("p" + (pointNum+1)).gameObject;
			}
			else
			{
				go = null;
			}
		}

		pointNum = 0;
		go = m_info.FindChild("x" + (pointNum+1)).gameObject;
		while(go != null)
		{
			m_strollPathPoint.Add(go);
			pointNum ++;
			if(m_info.FindChild("x" + (pointNum+1)) != null)
			{
				go = m_info.FindChild("x" + (pointNum+1)).gameObject;
			}
			else
			{
				go = null;
			}
		}
	}

	//----Animation----//
	private void RunAnim()
	{
		// Each animation helper sets the animator's state integer and whether EnemyShoot fires;
		// the aim helpers also turn the enemy toward the target on the horizontal plane.
		m_shoot.m_isShoot = false;
		m_anim.SetInteger(m_hash.m_state,3);
	}
	private void SquatRunAnim()
	{
		m_shoot.m_isShoot = false;
		m_anim.SetInteger(m_hash.m_state,15);
	}
	private void SquatShootAnim()
	{
		m_shoot.m_isShoot = true;
		m_anim.SetInteger(m_hash.m_state,23);
	}
	private void SquatAimAnim()
	{
		m_shoot.m_isShoot = false;
		if(m_target != null)
		{
			transform.LookAt(new Vector3(m_target.transform.position.x,transform.position.y,m_target.transform.position.z));
		}
		m_anim.SetInteger(m_hash.m_state,20);
	}
	private void StandShootLeftAnim()
	{
		m_shoot.m_isShoot = true;
		m_anim.SetInteger(m_hash.m_state,2);
	}
	private void StandShootRightAnim()
	{
		m_shoot.m_isShoot = true;
		m_anim.SetInteger(m_hash.m_state,6);
	}
	private void StandAimLeftAnim()
	{
		m_shoot.m_isShoot = false;
		if(m_target != null)
		{
			transform.LookAt(new Vector3(m_target.transform.position.x,transform.position.y,m_target.transform.position.z));
		}
		m_anim.SetInteger(m_hash.m_state,1);
	}
	private void StandAimRightAnim()
	{
		m_shoot.m_isShoot = false;
		if(m_target != null)
		{
			transform.LookAt(new Vector3(m_target.transform.position.x,transform.position.y,m_target.transform.position.z));
		}
		m_anim.SetInteger(m_hash.m_state,5);
	}
	private void SquatHideLeftAnim()
	{
		m_shoot.m_isShoot = false;
		m_anim.SetInteger(m_hash.m_state,0);
	}
	private void SquatHideRightAnim()
	{
		m_shoot.m_isShoot = false;
		m_anim.SetInteger(m_hash.m_state,4);
	}
	private void StandHideLeftAnim()
	{
		m_shoot.m_isShoot = false;
		m_anim.SetInteger(m_hash.m_state,18);
	}
	private void StandHideRightAnim()
	{
		m_shoot.m_isShoot = false;
		m_anim.SetInteger(m_hash.m_state,19);
	}
	private void ChangeMagazineAnim()
	{
		m_shoot.m_isShoot = false;
		m_anim.SetInteger(m_hash.m_state,10);
	}

	//---Ragdoll---//
	public void EndRagdoll()
	{
		// Caches every transform under the enemy, itself included, for GetMyBones, then makes each
		// rigidbody kinematic and each collider a trigger, so physics does not move the bones
		// while the enemy is animated.
		m_bones = GetComponentsInChildren<Transform>();
		foreach(Transform bone in m_bones)
		{
			if(bone.rigidbody)
			{
				bone.rigidbody.isKinematic = true;
			}
			if(bone.collider)
			{
				bone.collider.isTrigger = true;
			}
		}
	}

	public Transform[] GetMyBones()
	{
		return m_bones;
	}

	//是否无敌
	public bool GetIsGodMode()
	{
		if(m_isCanBomb)
		{
			return true;
		}
		return false;
	}

}
