/*
 * Drives an unmanned plane's flight, target choice, rockets and floating head info. SetInfo must
 * supply the spawn point before Start runs. Start then collects the point's p-numbered children as
 * a one-way path and its x-numbered children as a patrol set. Update lerps from point to point and
 * waits at each point for its configured time. After the last p point, the plane hops between
 * random x points with no way back. From the first arrival on, it alternates shooting and idling
 * through the shoot component's m_isShoot, while separate timers fire rockets, re-pick m_target
 * (which the shoot component reads) and bob the plane up and down.
 */
using System;
using UnityEngine;
using System.Collections;

public class EnemyUnmannedPlaneMove : MonoBehaviour
{
    public EnemyStartPosition m_enemyStartPosition;
    ArrayList m_movePathPoint = new ArrayList();
    ArrayList m_strollPathPoint = new ArrayList();
    EnemyPathPoint m_currentPointInfo;
    Camera m_camera;
    Camera m_uicamera;
    bool m_isShowSelfInfo;
    float m_hideInfoTime = 1f;
    float m_timerInfo;
    /// <summary>
    /// Slot index of this plane's panel in FightUIManager; -1 means none is held. The health
    /// component also reads it to clear the panel on death.
    /// </summary>
    public int m_infoNum = -1;

    GameObject m_player;

    public float m_moveSpeed = 10f;
    float m_timerWait;
    int m_currentPointNum;
    bool m_isPathToStroll;          // 是否开始停留

    public GameObject m_target;
    bool m_isCanRocket;
    public GameObject m_rocketPrefab;	// 火箭的预制体
    public float m_rocketCoolDownTime = 20f;
    float m_timerRocket;            // 用于计时火箭发射

    bool m_isRandomAction;
    float m_timerAction;
    float m_currentActionTime;
    public float m_shootTime = 5f;
    public float m_doNothingTime = 3f;
    public float m_timeToChangeTarget;
    float m_timerChangeTarget;

    float m_timerMove;
    float m_moveTime;
    bool m_isMove;
    Vector3 m_tempMoveStartPosition;
    Vector3 m_tempDestinationPosition;

    public Transform m_muzzle;

    Transform m_info;

    EnemyUnmannedPlaneHealth m_health;
    EnemyUnmannedPlaneShoot m_shoot;

    bool m_isUp;
    float m_upOrDownSpeed;

    float m_flyTime;
    float m_timerFly;
    // Use this for initialization
    void Start() {
        m_shoot = GetComponent<EnemyUnmannedPlaneShoot>();
        m_isCanRocket = m_enemyStartPosition.m_isCanRocket;
        InitPahtPoint();
        // Kinematic, so physics leaves the path movement alone until death hands the body to
        // physics.
        transform.rigidbody.isKinematic = true;
        m_currentPointNum = 0;
        m_isPathToStroll = false;
        m_currentPointInfo = ((GameObject)m_movePathPoint[m_currentPointNum]).GetComponent<EnemyPathPoint>();
        // The timed spawn of the next enemy runs on SceneManager, so it isn't tied to this plane's
        // lifetime.
        SceneManager.Instance.StartCoroutine(SceneManager.Instance.GenerateNextEnemy
                       (m_enemyStartPosition.m_timeToGenerateNextEnemy, m_enemyStartPosition.m_timeEnemy));
        m_timerChangeTarget = 0f;
        m_timerWait = 0f;

        m_tempMoveStartPosition = transform.position;
        m_tempDestinationPosition = ((GameObject)m_movePathPoint[m_currentPointNum]).transform.position;
        // Travel time comes from distance and speed: 50 units at speed 10 gives 5 seconds, which
        // Update's lerp uses to cover the leg.
        m_moveTime = Vector3.Distance(m_tempMoveStartPosition, m_tempDestinationPosition) / m_moveSpeed;
        m_isMove = true;
        m_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        m_uicamera = GameObject.Find("FightUI Root/Camera").GetComponent<Camera>();
        m_player = GameObject.FindGameObjectWithTag("Player");
        if (m_player == null) {
            Debug.LogError("无法找到玩家");
        }

        m_health = GetComponent<EnemyUnmannedPlaneHealth>();
    }

    // Update is called once per frame
    void Update() {
        if (m_isShowSelfInfo) {
            m_timerInfo += Time.deltaTime;
            ShowInfoPanel();
            if (m_timerInfo >= m_hideInfoTime) {
                m_isShowSelfInfo = false;
                FightUIManager.instance.SetInfo(false, m_infoNum);
                m_infoNum = -1;
            }
        }

        // 移动
        if (m_isMove) {
            m_timerMove += Time.deltaTime;
            // Vector3.Lerp clamps its fraction to 1, so the frame that overshoots m_moveTime lands
            // exactly on the destination.
            transform.position = Vector3.Lerp(m_tempMoveStartPosition, m_tempDestinationPosition, m_timerMove / m_moveTime);
            if (m_timerMove >= m_moveTime) {
                m_isMove = false;
                m_timerMove = 0;
                // Random actions start on the first arrival and are never switched off here; an
                // m_currentActionTime of 0 makes RandomAction run on the next frame.
                m_isRandomAction = true;
                m_currentActionTime = 0;
                m_timerAction = 0;
                m_timerWait = 0;

                if (m_currentPointInfo.m_isCameraFollow) {
                    // While the camera follows, the health component ignores all damage to this
                    // plane.
                    SceneManager.Instance.SetCameraFollow(true, transform, m_currentPointInfo.m_cameraTime);
                }
            }
        } else {
            // 停留
            m_timerWait += Time.deltaTime;
            // The next leg is planned only after the point's wait time. It starts from the current
            // position, so drift from bobbing carries into the next lerp.
            if (m_timerWait >= m_currentPointInfo.m_waitTime) {
                m_isMove = true;
                // 开始巡逻
                if (!m_isPathToStroll) {
                    m_currentPointNum++;
                    // Past the last p point, the plane switches to the patrol points for good,
                    // starting from x1.
                    if (m_currentPointNum >= m_movePathPoint.Count) {
                        m_isPathToStroll = true;
                        m_currentPointNum = 0;
                        m_currentPointInfo = ((GameObject)m_strollPathPoint[m_currentPointNum]).GetComponent<EnemyPathPoint>();
                        m_tempMoveStartPosition = transform.position;
                        m_tempDestinationPosition = ((GameObject)m_strollPathPoint[m_currentPointNum]).transform.position;

                    } else {
                        m_currentPointInfo = ((GameObject)m_movePathPoint[m_currentPointNum]).GetComponent<EnemyPathPoint>();
                        m_tempMoveStartPosition = transform.position;
                        m_tempDestinationPosition = ((GameObject)m_movePathPoint[m_currentPointNum]).transform.position;
                    }
                } else {
                    UpdateCurrentNum();
                    m_currentPointInfo = ((GameObject)m_strollPathPoint[m_currentPointNum]).GetComponent<EnemyPathPoint>();
                    m_tempMoveStartPosition = transform.position;
                    m_tempDestinationPosition = ((GameObject)m_strollPathPoint[m_currentPointNum]).transform.position;
                }
                m_moveTime = Vector3.Distance(m_tempMoveStartPosition, m_tempDestinationPosition) / m_moveSpeed;
            }
        }

        // 随机动作
        if (m_isRandomAction) {
            m_timerAction += Time.deltaTime;
            if (m_timerAction >= m_currentActionTime) {
                m_timerAction = 0;
                RandomAction();
            }
        }

        if (m_isCanRocket) {
            m_timerRocket += Time.deltaTime;
            // Each cooldown starts a rocket coroutine; a player target adds a 3-second warning
            // before launch.
            if (m_timerRocket >= m_rocketCoolDownTime) {
                m_timerRocket = 0;
                StartCoroutine(LaunchRocket());
            }
        }

        m_timerChangeTarget += Time.deltaTime;
        // A null target is re-picked every frame until one is found, instead of waiting out
        // m_timeToChangeTarget.
        if (m_timerChangeTarget >= m_timeToChangeTarget || m_target == null) {
            m_timerChangeTarget = 0;
            UpdateTarget();
        }

        m_timerFly += Time.deltaTime;
        // On the first frame m_flyTime is 0, so m_isUp turns on with a duration of 1.5 to 2 s and
        // a speed of 0.2 to 0.6. The phase that follows reuses both values, so each drift is
        // matched by an equal one the other way.
        if (m_timerFly >= m_flyTime) {
            m_timerFly = 0;
            if (m_isUp) {
                m_isUp = false;
            } else {
                m_isUp = true;
                m_flyTime = UnityEngine.Random.Range(1.5f, 2f);
                m_upOrDownSpeed = UnityEngine.Random.Range(0.2f, 0.6f);
            }
        }
        if (m_isUp) {
            // Translate works in local space, so when the plane is turned toward a target, this
            // drift follows its own up axis.
            transform.Translate(-Vector3.up * m_upOrDownSpeed * Time.deltaTime);
        } else {
            transform.Translate(Vector3.up * m_upOrDownSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Each call restarts the one-second display; a panel slot is requested only if none is held.
    /// </summary>
    public void StartShowHeadInfo() {
        m_isShowSelfInfo = true;
        m_timerInfo = 0;
        if (m_infoNum < 0) {
            m_infoNum = FightUIManager.instance.GetAvailableInfo();
        }
    }


    void ShowInfoPanel() {
        // Anchors the panel 5 units above the plane. The point goes from world to screen through
        // the main camera, then from screen to the UI camera's world space, with z flattened onto
        // the UI plane.
        Vector3 screenPoint = transform.position + new Vector3(0, 5, 0);
        screenPoint = m_camera.WorldToScreenPoint(screenPoint);
        screenPoint = m_uicamera.ScreenToWorldPoint(screenPoint);
        screenPoint.z = 0;
        // 设置info信息
        string name = m_enemyStartPosition.m_name;
        int degree = m_enemyStartPosition.m_degree;
        Color color = m_enemyStartPosition.m_color;
        float currentHealth = m_health.GetCurrentHealthNum();
        float startHealth = m_health.GetStartHealthNum();
        if (startHealth <= 0)
            Debug.LogError(name + "开始血量为0");
        // Fraction shown on the bar, for example 40 / 100 = 0.4.
        float healthPercent = currentHealth / startHealth;
        FightUIManager.instance.SetInfo(screenPoint, name, color, healthPercent, m_infoNum);

    }

    /// <summary>
    /// Must run before Start, which reads m_enemyStartPosition and walks m_info's children; the
    /// health component's Start also reads the start position.
    /// </summary>
    public void SetInfo(Transform t) {
        m_info = t;
        m_enemyStartPosition = t.GetComponent<EnemyStartPosition>();
    }

    public Transform GetInfo() {
        return m_info;
    }

    /// <summary>
    /// Collects children named p1, p2, ... and x1, x2, ... in order, stopping at the first missing
    /// number. p1 and x1 must exist, because their gameObject is read without a check.
    /// </summary>
    void InitPahtPoint() {
        int pointNum = 0;
        GameObject point = m_info.Find("p" + (pointNum + 1)).gameObject;
        while (point != null) {
            m_movePathPoint.Add(point);
            pointNum++;
            if (m_info.Find("p" + (pointNum + 1)) != null) {
                point = m_info.Find("p" + (pointNum + 1)).gameObject;
            } else {
                point = null;
            }
        }
        pointNum = 0;
        point = m_info.FindChild("x" + (pointNum + 1)).gameObject;
        while (point != null) {
            m_strollPathPoint.Add(point);
            pointNum++;
            if (m_info.FindChild("x" + (pointNum + 1)) != null) {
                point = m_info.FindChild("x" + (pointNum + 1)).gameObject;
            } else {
                point = null;
            }
        }
    }

    void RandomAction() {
        // Even odds of shooting for m_shootTime or holding fire for m_doNothingTime; the chosen
        // span is how long until the next roll.
        if (UnityEngine.Random.value < 0.5f) {
            m_shoot.m_isShoot = true;
            m_currentActionTime = m_shootTime;
        } else {
            m_shoot.m_isShoot = false;
            m_currentActionTime = m_doNothingTime;
        }
    }

    IEnumerator LaunchRocket() {

        if (m_target == null) {
            yield break;
        }

        // The position is captured now, so a player who moves during the warning is not tracked.
        Vector3 tempTargetPosition = m_target.transform.position;

        if (m_target.CompareTag("Player")) {
            FightUIManager.instance.RocketWarning(true, tempTargetPosition);
            yield return new WaitForSeconds(3f);
        }
        // A plane that died during the warning launches nothing.
        if (m_health.GetIsDead()) yield break;
        GameObject rocket = Instantiate(m_rocketPrefab, m_muzzle.position, m_muzzle.rotation) as GameObject;
        rocket.transform.LookAt(tempTargetPosition);
        rocket.GetComponent<EnemyRocket>().Move();

    }

    void UpdateTarget() {
        // The player is chosen 50% of the time, a mercenary 25% and a MercenaryRobot 25%; an empty
        // group leaves m_target null.
        float value = UnityEngine.Random.value;
        // 50%几率锁定玩家
        if (value < 0.5f) {
            m_target = GameObject.FindGameObjectWithTag("Player");
        } else if (UnityEngine.Random.value < 0.5f) {
            GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("mercenary");
            if (enemyArray.Length > 0) {
                m_target = enemyArray[UnityEngine.Random.Range(0, enemyArray.Length)];
            } else  // 当场上没有雇佣兵的时候设置为null
            {
                m_target = null;
            }
        } else {
            GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("MercenaryRobot");
            if (enemyArray.Length > 0) {
                m_target = enemyArray[UnityEngine.Random.Range(0, enemyArray.Length)];
            } else  // 当场上没有机器人的时候设置为null
            {
                m_target = null;
            }
        }
    }

    void UpdateCurrentNum() {
        // Adds 1 to Count-1 (the int overload of Random.Range excludes its max) and wraps. With
        // two or more points, the next patrol point therefore always differs from the current one:
        // with 4 points at index 2, adding 3 gives 5 % 4 = 1.
        m_currentPointNum = (m_currentPointNum + UnityEngine.Random.Range(1, m_strollPathPoint.Count)) % m_strollPathPoint.Count;
    }
}
