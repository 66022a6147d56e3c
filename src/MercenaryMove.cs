/*
 * Drives a mercenary soldier through a chain of named waypoints and a small combat routine. At
 * Start it caches the ragdoll bones, gathers the points "Scene/Mission{n}/Mercenary{m_id+1}/p1",
 * "p2" and so on, and heads for p1. Update refreshes the enemy target on a timer and detects
 * arrival at a point. Once there it cycles random shoot, aim and hide poses, while separate
 * cooldowns throw grenades and fire rockets as coroutines. Three flags gate all this: m_isMove
 * while travelling, m_isLock while a throw or launch animation plays, and m_isConcentrate while
 * focused fire from ConcentrateStart is on.
 */
using UnityEngine;
using System.Collections;

public class MercenaryMove :MonoBehaviour {
	public float m_timeToChangeTarget = 30;                 //改变目标的时间
	public float m_timeShoot = 5;                           //射击时间
	public float m_timeHide = 3;	                       	//	停留时间
	public float m_timeAim = 2;                             //瞄准时间
	
	[Tooltip("手雷冷却时间")]
	public float m_bombCoolDownTime = 30;                   //手雷冷却时间
    [Tooltip("火箭筒冷却时间")]
    public float m_rocketCoolDownTime = 30;                 //火箭筒冷却时间
    private Animator m_anim;
    private NavMeshAgent m_nav;
    private AnimatorHashID m_hash;
    private bool m_isMove;                                  //正在移动

	public GameObject m_target;                             //目标对象
	/// <summary>
	/// Set for the length of a grenade throw or rocket launch. While it is set, the arrival check,
	/// random actions, grenades, rockets and the movement in RunToNextPoint are all held back.
	/// </summary>
	private bool m_isLock;                                	//不能等待
	/// <summary>
	/// Waypoint objects in order, with index 0 being p1; InitPathPoint fills it once and
	/// RunToNextPoint steps through it using m_currentPointNum.
	/// </summary>
	private System.Collections.ArrayList m_pointArr =
		new System.Collections.ArrayList();
	private int m_currentPointNum;                          //当前的点
	[Tooltip("两枪之间的时间")]
	public float m_timeBetweenTwoBullets;                   //两枪之间的时间
    //行为
    public bool m_isHide;                                   //能否继续移动
    public int m_id;                                        //ID
    public float m_timerChangeTarget;                       //改变目标TIMER
    private Vector3 m_tempDestination;                      //临时目标点
    private EnemyPathPoint m_tempPointInfo;                 //临时路径信息
    private float m_timerAction;                            //动作计时器
    private float m_currentActionTime;                      //当前动作持续时间
    /// <summary>
    /// Set on arrival at a point; only then does the random-action timer run.
    /// </summary>
    private bool m_isStartRandomAction;                     //开始
    //扔手雷
    [Tooltip("手雷预制体")]
    public GameObject m_bombPrefab;                         //手雷预制体
    [Tooltip("能否扔手雷")]
    public bool m_isCanBomb;                                //能否扔手雷
    private float m_timerBombCoolDown;
    //发射火箭筒
    [Tooltip("火箭筒预制体")]
    public GameObject m_rocketPrefab;                      //火箭筒预制体
    [Tooltip("能否发射火箭筒")]
    public bool m_isCanRocket;                             //能否发射火箭筒
    [Tooltip("火箭筒冷却计时器")]
    private float m_timerRocketCoolDown;                   //火箭筒冷却计时器
    //增益
    public bool m_isConcentrate;                           //增益
    //枪口
    public Transform m_muzzle;                             //枪口口
    public GameObject m_rocket;                            //火箭筒

    private MercenaryShoot m_shoot;

    //布娃娃系统
    private Transform[] m_bones;                             //骨骼数组


    //////////////初始化/////////////////
    void Start()
    {
        // Must run first: it fills m_bones, which MercenaryHealth later reads for the ragdoll, and
        // keeps the limbs kinematic while animation drives them.
        EndRagdoll();
        //初始化
        m_anim = GetComponent<Animator>();
        m_nav = GetComponent<NavMeshAgent>();
        m_hash = GameObject.FindGameObjectWithTag("GameController").
            GetComponent<AnimatorHashID>();
        m_shoot = this.gameObject.GetComponent<MercenaryShoot>();
        // The muzzle is taken from the right-hand bone, replacing any value set in the inspector,
        // so grenades and rockets spawn from the hand.
        m_muzzle = transform.FindChild("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand");

        //查找节点信息
        int missionTh = SceneManager.Instance.GetCurrentMissionTh();
        // With mission 2 and m_id 0, this path reads "Scene/Mission2/Mercenary1".
        InitPathPoint("Scene/Mission"+ missionTh 
            + "/Mercenary" + (m_id + 1));
        GameObject target = GameObject.Find("Scene/Mission" + missionTh 
            + "/Mercenary" + (m_id+1) +"/p1");
        m_currentPointNum = 0;
        if (target != null)
        {
            m_nav.SetDestination(target.transform.position);
            // The posture component on the first point decides m_isHide.
            m_isHide = target.GetComponent<MercenaryPosPosture>().m_isHide;
            RunAnim();
        }
        else
        {
            // If p1 is missing, no destination is set and only this error is logged.
            Debug.LogError("找不到Mission" + missionTh + "Mercenary"+m_id );
        }
        m_isMove = true;
        m_isStartRandomAction = false;
        m_isConcentrate = false;
    }

    /// /////////////////////////////
    void Update()
    {

        //是否需要更新敌对目标
        m_timerChangeTarget += Time.deltaTime;
        // A missing target is replaced at once, even during focused fire. Otherwise the target
        // changes every m_timeToChangeTarget seconds, unless focused fire is on.
        if (m_target == null 
            || (m_timerChangeTarget >= m_timeToChangeTarget && !m_isConcentrate)) //如果正在集中火力，不改变目标
        {
            m_timerChangeTarget = 0;//计时器归零
            UpdateTarget();
        }

        //到点了就开始放风
        if (m_isMove && !m_nav.pathPending
            && !m_isLock && m_nav.remainingDistance <= 0.5f)
        {
            // Arrival means the path is computed and less than 0.5 units remain. Setting
            // m_currentActionTime to 1 makes the first random action come one second after the
            // unit crouches.
            m_isMove = false;
            m_isStartRandomAction = true;
            m_isLock = false;

            SquatHideRightAnim();  //停止时,蹲着隐藏
            m_currentActionTime = 1;
            m_timerAction = 0;
        }

        //放风计时器
        if (m_isStartRandomAction && !m_isLock && !m_isConcentrate)
        {
            // The timer pauses during throws, launches and focused fire, so the current pose lasts
            // longer than m_currentActionTime by that much.
            m_timerAction += Time.deltaTime;
            if (m_timerAction >= m_currentActionTime)
            {
                m_timerAction = 0;
                RandomAction();
            }
        }

        //扔手雷
        if (m_isCanBomb && !m_isMove && !m_isConcentrate && !m_isLock)
        {
            // The grenade cooldown only builds up while the unit stands at a point and is free to
            // act. With m_bombCoolDownTime 30, a grenade follows after 30 seconds of such time,
            // not 30 seconds of wall time.
            m_timerBombCoolDown += Time.deltaTime;

            //冷却完毕
            if (m_timerBombCoolDown >= m_bombCoolDownTime)
            {
                m_timerBombCoolDown = 0;
                StartCoroutine(FireInTheHole());
            }

        }
        //火箭筒
        if (m_isCanRocket && !m_isMove && !m_isConcentrate && !m_isLock)
        {

            // Follows the same rule as the grenade, with its own timer.
            m_timerRocketCoolDown += Time.deltaTime;
            if (m_timerRocketCoolDown >= m_rocketCoolDownTime)
            {
                m_timerRocketCoolDown = 0;
                StartCoroutine(LaunchRocket());
            }
        }
    }

    public void SetID(int ID)
    {
        m_id = ID;
    }

    /// <summary>
    /// Leaves the current point chain for p1 of the given mission. Random actions and firing stop,
    /// and m_isLock is cleared so the arrival check can fire at the new point.
    /// </summary>
    public void RunToNextMissionPoint(int missionID)
    {
        m_isStartRandomAction = false;
        m_shoot.m_isShoot = false;
        m_shoot.SetGunFire(false);

        GameObject target = GameObject.Find("Scene/Mission" + missionID
            + "/Mercenary" + (m_id + 1) + "/p1");
        m_nav.SetDestination(target.transform.position);
        RunAnim();
        m_isMove = true;
        m_isLock = false;
    }

    //扔手雷
    IEnumerator FireInTheHole()
    {
        // Without a target the coroutine ends before locking, so the cooldown simply starts over.
        if (m_target == null)
        {
            yield break;
        }

        m_isLock = true;

        // The aim point is taken now, before the throw animation, so the grenade flies to where
        // the target stood when the throw began.
        Vector3 tempPos = m_target.transform.position;//取得拿动作前的目标位置！
        FireInTheHoleAnim();

        // The grenade is created at the hand with its start point set right away; it only gets its
        // end point and starts moving after the 0.9 s wind-up.
        GameObject bomb = Instantiate(m_bombPrefab, m_muzzle.position,
            m_muzzle.rotation) as GameObject;
        bomb.GetComponent<BombSelf>().startPos = m_muzzle.position;

        yield return new WaitForSeconds(0.9f); ;

        //可以走动
        m_isLock = false;

        bomb.GetComponent<BombSelf>().endPos = tempPos;
        bomb.GetComponent<BombSelf>().startMove();
    }

    //发射火箭筒
    IEnumerator LaunchRocket()
    {
        if (m_target == null)
        {
            yield break;
        }

        // As with the grenade, the target position is captured before the 0.8 s launch animation.
        // For that time the launcher model is shown and the gun hidden; they are swapped back
        // before the rocket spawns and turns toward the captured point.
        Vector3 tempTargetPositoin = m_target.transform.position;
        m_rocket.SetActive(true);
        m_shoot.HideGun();

        m_isLock = true;
        LaunchRocketAnim();

        yield return new WaitForSeconds(0.8f);
        m_isLock = false; //可以走动
        m_rocket.SetActive(false);
        m_shoot.SetGun();

        GameObject rocket = Instantiate(m_rocketPrefab, m_muzzle.position,
            m_muzzle.rotation) as GameObject;
        rocket.transform.LookAt(tempTargetPositoin);
        rocket.GetComponent<PlayerRocket>().Move();
    }

    //放风
    void RandomAction()
    {
        // Random.value lies in [0, 1]. A value in (0, 0.4] shoots for m_timeShoot, one in (0.4,
        // 0.8] aims for m_timeAim, and anything else, including exactly 0, crouches for
        // m_timeHide. With the defaults, a roll of 0.55 aims for 2 seconds.
        float randomNum = Random.value;

        if (randomNum > 0 && randomNum <= 0.4)
        {
            m_currentActionTime = m_timeShoot;
            StandShootRightAnim();
        }
        else if (randomNum > 0.4 && randomNum <= 0.8)
        {
            m_currentActionTime = m_timeAim;
            StandAimRightAnim();
        }
        else
        {
            m_currentActionTime = m_timeHide;
            SquatHideRightAnim();
        }
    }

    /// <summary>
    /// 初始化路径节点
    /// </summary>
    /// <param name="name"></param>
    void InitPathPoint(string name)
    {
        // Looks up p1, p2 and so on under the given path and stops at the first gap, so points
        // numbered after a missing one are never added.
        int id = 0;

        GameObject target = GameObject.Find(name + "/p" + (id + 1));
        while (target != null)
        {
            m_pointArr.Add(target);
            id++;
            target = GameObject.Find(name + "/p" + (id + 1));
        }
    }

    /// <summary>
    /// 更新目标
    /// </summary>
    void UpdateTarget()
    {
        // Target priority: a random infantry enemy first; with none, the first robot whose
        // EnemyRobotMovement is active; with no active robot, a random drone. If every list is
        // empty, or only inactive robots exist, the old target is kept, possibly null.
        GameObject[] enemy = GameObject.FindGameObjectsWithTag("enemy");
        GameObject[] enemyRobot = GameObject.FindGameObjectsWithTag("EnemyRobot");
        GameObject[] enemyPlane = GameObject.FindGameObjectsWithTag("EnemyUnmannedPlane");

        if (enemy.Length == 0 && enemyRobot.Length == 0 && enemyPlane.Length == 0)
        {
            return;
        }

        if (enemy.Length > 0)
        {
            m_target = enemy[(Random.Range(0, enemy.Length))];
        }
        else if (enemyRobot.Length > 0)
        {
            for (int i = 0; i < enemyRobot.Length; i++)
            {
                if (enemyRobot[i].GetComponent<EnemyRobotMovement>().m_isActive)
                {
                    m_target = enemyRobot[i];
                    return;
                }
            }
        }
        // Reached when there is no infantry and no active robot caused an early return.
        if (enemy.Length == 0 && enemyPlane.Length > 0)
        {
            m_target = enemyPlane[(Random.Range(0, enemyPlane.Length))];
        }
    }

    #region 动作方法
    /// <summary>
    /// Each pose writes its ActionType into the animator's integer state parameter through the hash
    /// held by AnimatorHashID. It also sets MercenaryShoot.m_isShoot to whether that pose fires.
    /// </summary>
    void RunAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.run);
    }

    void SquatRunAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.squatRun);
    }

    void ShootLeftAnim()
    {
        m_shoot.m_isShoot = true;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.shootLeft);
        if (m_target)
        {
            // Turns only around the vertical axis: the target's height is replaced by this unit's
            // own, so the body stays upright.
            transform.LookAt(
                new Vector3(m_target.transform.position.x, transform.position.y,
                    m_target.transform.position.z));
        }
    }

    void ShootRightAnim()
    {
        m_shoot.m_isShoot = true;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.shootRight);
        if (m_target != null)
        {
            transform.LookAt(
                new Vector3(m_target.transform.position.x, transform.position.y,
                    m_target.transform.position.z));
        }
    }

    void SquatHideLeftAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.squatLeft);
    }

    void SquatHideRightAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.squatRight);
    }

    void StandHideLeftAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.standHideLeft);
    }

    void StandHideRightAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.standHideRight);
    }

    void SquatAimAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.squatAim);
    }

    void StandAimLeftAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.aimLeft);
    }

    void StandAimRightAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.aimRight);
    }

    void SquatShootAnim()
    {
        m_shoot.m_isShoot = true;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.squatShoot);
        if (m_target != null)
        {
            transform.LookAt(
                new Vector3(m_target.transform.position.x, transform.position.y,
                    m_target.transform.position.z));
        }
    }

    void StandShootLeftAnim()
    {
        m_shoot.m_isShoot = true;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.shootLeft);
    }

    void StandShootRightAnim()
    {
        m_shoot.m_isShoot = true;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.shootRight);
        if (m_target != null)
        {
            transform.LookAt(
                new Vector3(m_target.transform.position.x, transform.position.y,
                    m_target.transform.position.z));
        }
    }

    /// <summary>
    /// The integer state holds a crouched aim while the trigger starts the grenade pickup;
    /// LaunchRocketAnim does the same with the rocket trigger.
    /// </summary>
    public void FireInTheHoleAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.squatAim);
        m_anim.SetTrigger(m_hash.m_pickBombTrigger);
    }

    public void LaunchRocketAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.squatAim);
        m_anim.SetTrigger(m_hash.m_holdRocketTrigger);
    }

    public void ChangeMagazineAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.changeMagazine);
    }

    #endregion

    public void RunToNextPoint()
    {
        // These flags are cleared before the bounds check, so a call at the last point still stops
        // firing and random actions, without moving.
        m_shoot.m_isShoot = false;
        m_isStartRandomAction = false;
        m_currentPointNum++;

        if (m_currentPointNum >= m_pointArr.Count)
        {
            return;
        }

        // The run style depends on the point just left: its m_squatRunRate is the chance of a
        // crouched run. With a rate of 0.3, a roll of 0.2 gives a crouched run and 0.7 an upright
        // one.
        m_tempPointInfo =
            (m_pointArr[m_currentPointNum - 1] as GameObject).GetComponent<EnemyPathPoint>();
        m_tempDestination =
            (m_pointArr[m_currentPointNum] as GameObject).transform.position;

        // While locked, the index still advances but no move is issued.
        if (!m_isLock)
        {
            float randomNum = Random.value;

            if (randomNum <= m_tempPointInfo.m_squatRunRate)
            {
                SquatRunAnim();
                m_nav.SetDestination(m_tempDestination);
            }
            else
            {
                RunAnim();
                m_nav.SetDestination(m_tempDestination);
            }
            m_isMove = true;
        }
    }

    #region 增益

    //集中火力
    public void ConcentrateStart()
    {
        // Focused fire freezes target refresh, random actions, grenades and rockets. The pose is
        // one of three firing poses picked by thirds, and an exact 0.33 falls to the crouched
        // shot.
        m_isConcentrate = true;
        float randomNum = Random.value;
        if (randomNum < 0.33f)
        {
            ShootLeftAnim();
        }
        else if (randomNum > 0.33f && randomNum < 0.66f)
        {
            ShootRightAnim();
        }
        else
        {
            SquatShootAnim();
        }
    }


    public void ConcentrateStop()
    {
        // Only the flag is cleared; the firing pose stays until the next random action replaces
        // it.
        m_isConcentrate = false;
    }

    #endregion

    //关闭布娃娃系统
    void EndRagdoll()
    {
        // GetComponentsInChildren returns this object's own transform as well as every bone.
        m_bones = GetComponentsInChildren<Transform>();
        foreach (Transform tf in m_bones)
        {
            // Kinematic bodies and trigger colliders let the animator pose the limbs without
            // physics pushing them; StartRagdoll in MercenaryHealth reverses both.
            if (tf.rigidbody)
            {
                tf.rigidbody.isKinematic = true;
            }
            if (tf.collider)
            {
                tf.collider.isTrigger = true;
            }
        }
    }

    //得到骨骼
    public Transform[] GetMyBones()
    {
        // Returns null until Start has run EndRagdoll.
        return m_bones;
    }
}
