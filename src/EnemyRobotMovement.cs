/*
 * Drives one enemy robot along a scripted route and then on an endless random patrol, and chooses
 * what it does at each stop. Update runs a two-state loop: while moving it waits for the
 * NavMeshAgent to come within 0.3 units of the point; while waiting it counts up to the stop's
 * wait time, then picks the next point and may switch on blind fire for the walk. At a stop,
 * RandomAction alternates standing and standing fire, weighted by the stop's EnemyRobotPointInfo.
 * SetInfo must supply the start transform before Start, because Start reads its path children and
 * start flags. UpdateTarget re-rolls the target on a timer or when none is set.
 */
using UnityEngine;
using System.Collections;

public class EnemyRobotMovement : MonoBehaviour
{
    public EnemyStartPosition m_enemyStart;

    private Camera m_camera;
    private Camera m_uicamera;
    private bool m_isShowSelfInfo;
    /// <summary>
    /// Seconds the head info stays up after the last StartShowHeadInfo call; m_timerInfo counts
    /// toward it and is reset by each call.
    /// </summary>
    private float m_hideInfoTime = 1.0f;
    private float m_timerInfo;
    /// <summary>
    /// Slot index of this robot's head info panel in FightUIManager; -1 means no slot is held, and
    /// StartShowHeadInfo requests a slot only in that case.
    /// </summary>
    public int m_infoNum = -1;//索引

    private GameObject m_player;
    private NavMeshAgent m_nav;
    private Animator m_anim;
    private float m_timerWait;//waittimer
    private bool m_isMove;
    /// <summary>
    /// Scripted route points p1, p2, ... are walked once in order; m_strollPathPoint holds x1, x2,
    /// ... visited at random afterwards. InitPathPoint fills both.
    /// </summary>
    private ArrayList m_movePathPoint= new ArrayList();
    private ArrayList m_strollPathPoint= new ArrayList();

    /// <summary>
    /// Index into m_movePathPoint while m_isPathToStroll is false, and into m_strollPathPoint once
    /// it is true.
    /// </summary>
    private int m_currentPoint;
    private bool m_isPathToStroll;
    public float m_timeToChangeTarget = 20f;
    public float m_rocketCoolDownTime = 30f;
    public GameObject m_target;
    public GameObject m_rocketPrefab;
    private float m_timerChangeTarget;
    /// <summary>
    /// True while a stop's random stand or stand-shoot actions may run; cleared whenever the robot
    /// sets off for a new point.
    /// </summary>
    private bool m_isRandomAction;
    private float m_timeShoot = 5.0f;
    private float m_timeStand = 3.0f;
    private float m_timerRocketCoolDown;
    private EnemyRobotPointInfo m_currentPointInfo;
    /// <summary>
    /// m_timerAction is the time spent in the current stop action and m_currentActionTime is the
    /// length that action was given; when the first reaches the second, RandomAction picks again.
    /// </summary>
    private float m_timerAction;
    private float m_currentActionTime;

    private AnimatorHashID m_hash;
    private Transform m_info;
    public bool m_isActive;

    private EnemyRobotShoot m_shoot;
    private EnemyRobotHealth m_health;
    void Start()
    {
        // Reads from m_info, so SetInfo must have run before Start; InitPathPoint below depends on
        // it as well.
        m_enemyStart = m_info.GetComponent<EnemyStartPosition>();
        m_nav = GetComponent<NavMeshAgent>();
        m_anim = GetComponent<Animator>();
        m_shoot = GetComponent<EnemyRobotShoot>();
        m_hash = GameObject.FindGameObjectWithTag("GameController").GetComponent<AnimatorHashID>();
        InitPathPoint();
        m_isActive = m_info.GetComponent<EnemyRobotStartInfo>().m_isAwake;
        m_currentPoint = 0;
        // Point info comes from p1 so that the waiting branch of Update has a wait time even for a
        // robot that starts inactive.
        m_currentPointInfo = ((GameObject)m_movePathPoint[m_currentPoint]).GetComponent<EnemyRobotPointInfo>();
        m_isPathToStroll = false;
        m_isRandomAction = true;
        m_timerWait = 0f;
        m_timerRocketCoolDown = 0f;
        m_timerChangeTarget = 0f;

        // The coroutine runs on the SceneManager instance, so it keeps going even if this robot is
        // destroyed; its timing values come from this robot's start position.
        SceneManager.Instance.StartCoroutine(SceneManager.Instance.GenerateNextEnemy(m_enemyStart.m_timeToGenerateNextEnemy,m_enemyStart.m_timeEnemy));
        if (m_isActive)
        {
            m_isMove = true;
            WalkAnim();
            m_nav.SetDestination(((GameObject)m_movePathPoint[m_currentPoint]).transform.position);
        }
        else
        {
            m_isMove = false;
            // An inactive robot keeps its animator off and Update skips all movement until
            // SetActive is called.
            m_anim.enabled = false;
        }
        m_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        m_uicamera = GameObject.Find("FightUI Root/Camera").GetComponent<Camera>();
        m_player = GameObject.FindGameObjectWithTag("Player");
        if (m_player == null)
        {
            Debug.LogError("无法找到玩家");
        } 
        m_health = GetComponent<EnemyRobotHealth>();
    }

    /// <summary>
    /// Wakes a robot that was created inactive. m_isMove stays false, so Update first counts the
    /// wait time of p1 and then advances to the next point, as it would from any stop.
    /// </summary>
    public void SetActive()
    {
        m_isActive = true;
        m_anim.enabled = true;
    }

    void Update()
    {
        // The panel follows the robot each frame until m_hideInfoTime passes with no new
        // StartShowHeadInfo call; then the slot is handed back and m_infoNum is reset to -1.
        if (m_isShowSelfInfo)
        {
            m_timerInfo += Time.deltaTime;
            ShowInfoPanel();
            if (m_timerInfo >= m_hideInfoTime)
            {
                m_isShowSelfInfo = false;
                FightUIManager.instance.SetInfo(false,m_infoNum);
                m_infoNum = -1;
            }
        }
        if (m_isActive)
        {
            m_timerChangeTarget += Time.deltaTime;
            // A null target is retried every frame; otherwise the target is re-rolled every
            // m_timeToChangeTarget seconds, 20 by default.
            if (m_target == null || m_timerChangeTarget >= m_timeToChangeTarget)
            {
                UpdateTarget();
                m_timerChangeTarget = 0f;
            }
            if (m_isMove)
            {
                // Arriving within 0.3 units ends the walk: blind fire stops, the wait and action
                // timers reset, and m_currentActionTime of 0 lets RandomAction run later in this
                // same frame.
                if (m_nav.remainingDistance <= 0.3f)
                {
                    m_isMove = false;
                    m_currentActionTime = 0;
                    m_timerWait = 0;
                    m_isRandomAction = true;
                    m_shoot.m_isBlindShoot = false;
                    // The stop's point info can hand the camera to this robot for
                    // m_camerFollowTime seconds.
                    if (m_currentPointInfo.m_isCameraFollow)
                    {
                        SceneManager.Instance.SetCameraFollow(true, transform, m_currentPointInfo.m_camerFollowTime);
                    }
                }
            }
            else
            {
                m_timerWait += Time.deltaTime;
                if (m_timerWait >= m_currentPointInfo.m_waitTime)
                {
                    m_isMove = true;
                    if (!m_isPathToStroll)
                    {
                        // The chance of blind fire on the way comes from the point being left,
                        // read before m_currentPoint advances; for example, an m_walkShootRate of
                        // 0.4 fires blind on about 40% of departures.
                        float walkShootRate = ((GameObject)m_movePathPoint[m_currentPoint]).GetComponent<EnemyRobotPointInfo>().m_walkShootRate;
                        if (Random.value <= walkShootRate)
                        {
                            m_shoot.m_isBlindShoot = true;
                        }
                        m_currentPoint += 1;
                        // After the last scripted point the robot switches to the stroll list for
                        // good, starting at x1; m_isPathToStroll is never set back.
                        if (m_currentPoint >= m_movePathPoint.Count)
                        {
                            m_isPathToStroll = true;
                            m_currentPoint = 0;

                            m_currentPointInfo = ((GameObject)m_strollPathPoint[m_currentPoint]).GetComponent<EnemyRobotPointInfo>();
                            WalkAnim();
                            m_nav.SetDestination(((GameObject)m_strollPathPoint[m_currentPoint]).transform.position);

                            m_isRandomAction = false;
                            MoveAction();
                        }
                        else
                        {
                            WalkAnim();

                            m_currentPointInfo = ((GameObject)m_movePathPoint[m_currentPoint]).GetComponent<EnemyRobotPointInfo>();
                            m_nav.SetDestination(((GameObject)m_movePathPoint[m_currentPoint]).transform.position);
                            
                            m_isRandomAction = false;
                        }
                    }
                    else
                    {
                        float walkShootRate = ((GameObject)m_strollPathPoint[m_currentPoint]).GetComponent<EnemyRobotPointInfo>().m_walkShootRate;
                        if (Random.value <= walkShootRate)
                        {
                            m_shoot.m_isBlindShoot = true;
                        }
                        // Stroll points are chosen at random but never repeat the current one; see
                        // UpdateCurrentNum.
                        UpdateCurrentNum();
                        WalkAnim();

                        m_isRandomAction = false;
                        m_currentPointInfo = ((GameObject)m_strollPathPoint[m_currentPoint]).GetComponent<EnemyRobotPointInfo>();
                        m_nav.SetDestination(((GameObject)m_strollPathPoint[m_currentPoint]).transform.position);
                    }
                }
            }
            //是否是随机动作那种
            if (m_isRandomAction && !m_isMove)
            {
                // Runs only at a stop while random actions are allowed; each action lasts
                // m_currentActionTime before the next roll.
                m_timerAction += Time.deltaTime;
                if (m_timerAction >= m_currentActionTime)
                {
                    m_timerAction = 0f;
                    RandomAction();
                }
            }
        }
    }

    /// <summary>
    /// Keeps the head info visible for another m_hideInfoTime seconds; repeated calls reuse the
    /// slot already held instead of taking a new one.
    /// </summary>
    public void StartShowHeadInfo()
    {
        m_isShowSelfInfo = true;
        m_timerInfo = 0f;
        if (m_infoNum < 0)
        {
            m_infoNum = FightUIManager.instance.GetAvailableInfo();
        }
    }

    private void ShowInfoPanel()
    {
        // Projects a point 20 units above the robot through the main camera into screen space,
        // then back through the UI camera into UI world space, with z flattened to 0.
        Vector3 screenPoint = this.transform.position + new Vector3(0, 20, 0);
        screenPoint = m_camera.WorldToScreenPoint(screenPoint);
        screenPoint = m_uicamera.ScreenToWorldPoint(screenPoint);

        screenPoint.z = 0;
        string name = m_enemyStart.m_name;
        int degree = m_enemyStart.m_degree;
        Color color = m_enemyStart.m_color;
        float currentHealth = m_health.GetCurrentHealthNum();
        float startHealth = m_health.GetStartHealth();
        if (startHealth <= 0)
        {
            Debug.LogError(name+"开始血量为0");
        }
        // For example, 30 current health out of 120 starting health gives 0.25 for the panel's
        // bar.
        float healthPercent = currentHealth / startHealth;
        FightUIManager.instance.SetInfo(screenPoint,name, color, healthPercent,m_infoNum);
    }

    public Transform GetInfo()
    {
        return m_info;
    }

    /// <summary>
    /// Must be called before Start: the children p1.. and x1.. of this transform become the paths,
    /// and its EnemyStartPosition and EnemyRobotStartInfo supply the name, timing and awake state.
    /// </summary>
    public void SetInfo(Transform t)
    {
        m_info = t;
        m_enemyStart = t.GetComponent<EnemyStartPosition>();
    }

    /// <summary>
    /// Picks stand or stand-and-shoot, weighted by the stop's rates. With m_standRate 2 and
    /// m_standShootRate 1, a roll in [0,2) stands for m_timeStand (3 s) and the rest shoots for
    /// m_timeShoot (5 s). If both rates are 0 the roll is 0, fails the stand test, and the robot
    /// shoots.
    /// </summary>
    void RandomAction()
    {
        float standRate = m_currentPointInfo.m_standRate;
        float standShootRate = m_currentPointInfo.m_standShootRate;
        float totalRate = standRate + standShootRate;
        float value = Random.Range(0,totalRate);
        if (value >= 0&&value<standRate)
        {
            m_currentActionTime = m_timeStand;
            StandAnim();
        }
        else
        {
            m_currentActionTime = m_timeShoot;
            StandShoot();
        }
    }

    void StandShoot()
    {
        StandAnim();
        m_shoot.m_isShoot = true;
    }

    /// <summary>
    /// Adds a step of 1 to Count-1 and wraps, so the next stroll point always differs from the
    /// current one: with 4 points at index 2, steps 1..3 give 3, 0 or 1. With a single point,
    /// Random.Range(1,1) returns 1 and the index stays 0.
    /// </summary>
    void UpdateCurrentNum()
    {
        m_currentPoint = (m_currentPoint + Random.Range(1,(m_strollPathPoint.Count))) % (m_strollPathPoint.Count);
    }

    /// <summary>
    /// Clears aimed fire before switching the animator state, so a walking robot never keeps
    /// stand-shooting; blind fire is a separate flag and stays as it was set.
    /// </summary>
    void WalkAnim()
    {
        m_shoot.m_isShoot = false;
        m_anim.SetInteger(m_hash.m_state, 24);
    }

    private void MoveAction()
    {
        WalkAnim();
    }

    /// <summary>
    /// Turns to face the target on the horizontal plane only, keeping its own height so the body
    /// does not tilt.
    /// </summary>
    private void StandAnim()
    {
        if (m_target != null)
        {
            transform.LookAt(new Vector3(m_target.transform.position.x, transform.position.y, m_target.transform.position.z));
        }
        m_anim.SetInteger(m_hash.m_state, 25);
    }

    /// <summary>
    /// Collects direct children named p1, p2, ... and then x1, x2, ..., stopping at the first
    /// missing number, so children p1, p2 and p4 give only two route points. p1 and x1 must exist,
    /// because the first lookup for each list reads .gameObject on the result and throws if it is
    /// null.
    /// </summary>
    void InitPathPoint()
    {
        int i = 0;
        GameObject p = m_info.Find("p" + (i + 1)).gameObject;
        while (p != null)
        {
            m_movePathPoint.Add(p);
            i++;
            if (m_info.Find("p" + (i + 1)) != null)
            {
                p = m_info.Find("p" + (i + 1)).gameObject;
            }
            else
            {
                p = null;
            }
        }
        i = 0;
        p = m_info.FindChild("x" + (i + 1)).gameObject;
        while (p != null)
        {
            m_strollPathPoint.Add(p);
            i++;
            if (m_info.FindChild("x" + (i + 1)) != null)
            {
                p = m_info.FindChild("x" + (i + 1)).gameObject;
            }
            else
            {
                p = null;
            }
        }
    }

    //update the target of the enemy, including the player and the mercenary
    void UpdateTarget()
    {
        // The player is chosen on half the rolls; otherwise a second roll splits the rest evenly,
        // giving about 25% for a random mercenary and 25% for a random MercenaryRobot. An empty
        // group leaves m_target null, so Update rolls again on the next frame.
        if(Random.value < 0.5f)
        {
            m_target = GameObject.FindGameObjectWithTag("Player");
        }
        else if(Random.value < 0.5f)
        {
            GameObject[] mercenarys = GameObject.FindGameObjectsWithTag("mercenary");
            if(mercenarys.Length > 0)
            {
                int index = Random.Range(0, mercenarys.Length);
                m_target = mercenarys[index];
            }
            else
            {
                m_target = null;
            }
        }
        else
        {
            GameObject[] robots = GameObject.FindGameObjectsWithTag("MercenaryRobot");
            if(robots.Length > 0)
            {
                int index = Random.Range(0, robots.Length);
                m_target = robots[index];
            }
            else
            {
                m_target = null;
            }
        }
    }
}//end of class
