/*
 * Moves the player between a mission's cover points and sets the animator state for each action.
 * Cover points are the scene objects Scene/Mission{n}/PlayerPosition/p1, p2 and so on, collected
 * in order until a name is missing; the index into that list is a static shared by all instances.
 * A move takes control away and points the NavMeshAgent at the next point. Update then plays a
 * slide within 15 units and hands control back at 0.5 units through TurnFace. Most other methods
 * unparent the camera, drop the scope and set an integer animator state, while EndRagdoll fills
 * the bone array that PlayerHealth reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerMovementsF : MonoBehaviour
{
    public float turnSmoothing = 10f;
    Vector3 movement;
    Animator m_anim;
    Rigidbody playerRigidbody;
    float timer;
    /// <summary>
    /// True while a cover move is under way; gates the arrival checks in Update.
    /// </summary>
    public bool m_isMove;//是否在移动


    //躲藏点
    //当前掩护点编号
    public static int m_currentPointNumber;
    //存储掩护位置
    public ArrayList m_destinatinoArr = new ArrayList();
    //掩护点最大和最小编号
    public static int m_max_point_number = 2;
    public static int m_min_point_number;
    //存储朝向
    public ArrayList m_FaceTo = new ArrayList();



    //玩家控制类
    NavMeshAgent m_nav;
    public static PlayerMovementsF instance;


    public bool m_isUnderControl;//用于控制玩家是否可以通过摇杆操纵  
    public bool m_isRunToRight;//玩家是否在往右边跑
    public Camera m_camera;

    public Transform[] m_bodyPosition;
    public GameObject m_interphone;
    /// <summary>
    /// Set by GraduallyRotate; Update eases toward m_targertRoatateAngle until the rotation is
    /// close enough.
    /// </summary>
    bool m_isGraduallyRoatate;
    Quaternion m_targertRoatateAngle;

    /// <summary>
    /// Null until EndRagdoll runs; holds the root transform as well as every child.
    /// </summary>
    private Transform[] m_bones;

    private AnimatorHashID m_hash;
    void Start()
    {
        instance = this;
        // Animator parameter hashes come from the object tagged GameController.
        m_hash = GameObject.FindGameObjectWithTag("GameController").GetComponent<AnimatorHashID>();
        m_isUnderControl = true;
        m_isRunToRight = true;
        m_anim = GetComponent<Animator>();
        m_nav = GetComponent<NavMeshAgent>();
        m_camera = GameObject.Find("Main Camera").GetComponent<Camera>();

        // Order matters: the point list must exist before RunToFirstShelter indexes it, and
        // EndRagdoll fills the bones that PlayerHealth copies.
        SetDestinationArr();
        EndRagdoll();       
       
        SetPlayerFaceTo();
        RunToFirstShelter();
    }

    void SetDestinationArr()
    {
        m_destinatinoArr.Clear();
        int i = 1;
        int missionNum = SceneManager.Instance.GetCurrentMissionTh();
        // Points must be numbered from p1 with no gaps, because the search stops at the first
        // missing name and drops every later point.
        GameObject targetPosition = GameObject.Find("Scene/Mission" + missionNum + "/PlayerPosition/p" + i);
        while (targetPosition != null)
        {
            i++;
            m_destinatinoArr.Add(targetPosition);
            targetPosition = GameObject.Find("Scene/Mission" + missionNum + "/PlayerPosition/p" + i);
        }
    }

    //玩家初始任务，前往任务目标位置
    void RunToFirstShelter()
    {
        if(PlayerShootF.instance!=null)
        {
            PlayerShootF.instance.m_isStandUp = false;
        }      
        //移动报数
        if(Random.value <= 0.5f)
        {
            // Half the time a voice line plays when a move starts.
            PlayerMoveAudio.instance.Play();
        }
       

    
        WalkingFastAudio.instance.Play();
        m_nav.enabled = true;
        // Detaches the camera from the player and resets the main camera view to 60 before
        // running.
        m_camera.transform.parent = null;
        FightUIManager.instance.SetMainGameraView(60);
        m_isUnderControl = false;
        int currentMissionThNum = SceneManager.Instance.GetCurrentMissionTh();
        GameObject currentMission = GameObject.Find("Scene/Mission" + currentMissionThNum);
        // MissionInfo stores a one-based point number; subtracting one gives the list index, so 2
        // selects p2 at index 1.
        m_currentPointNumber = currentMission.GetComponent<MissionInfo>().m_thePointNumPlayerBeing - 1;
        if (!SceneManager.Instance.m_isGuide)
        {
            // Index 0 hides the left arrow, the last index hides the right arrow, and any other
            // index shows both; the tutorial leaves arrows alone.
            if (m_currentPointNumber == 0)
            {
                FightUIManager.instance.HideArrow(ArrowDirection.left);
            }
            else if (m_currentPointNumber == m_destinatinoArr.Count - 1)
            {
                FightUIManager.instance.HideArrow(ArrowDirection.right);
            }
            else
            {
                FightUIManager.instance.ShowArrow(ArrowDirection.left);
                FightUIManager.instance.ShowArrow(ArrowDirection.right);
            }
        }
     


        if (m_currentPointNumber < 0 || m_currentPointNumber >= m_destinatinoArr.Count)
        {
            Debug.LogError("Mission1玩家目标点错误");
            return;
        }
        else
        {
            m_nav.SetDestination(((GameObject)m_destinatinoArr[m_currentPointNumber]).transform.position);
        }

       
        m_isMove = true;
 

        // The run state is set only if the player is more than 0.5 units away; any closer and the
        // arrival check in Update takes over.
        if ((transform.position - ((GameObject)m_destinatinoArr[m_currentPointNumber]).transform.position).magnitude > 0.5f)
        {
            m_anim.SetInteger(m_hash.m_state, (int)ActionType.run);
        }
    }

    /// <summary>
    /// Rereads the point lists for the current mission and runs to its starting point.
    /// </summary>
    public void Init()
    {     
        m_isUnderControl = false;
        SetDestinationArr();
        SetPlayerFaceTo();
        RunToFirstShelter();
    }
    public void SetDestination()
    {
        m_nav.SetDestination(((GameObject)m_destinatinoArr[m_currentPointNumber]).transform.position);
    }

    void Update()
    {
        //到达目的地        
        if (m_isMove && !m_nav.pathPending)
        {
            // Between 0.5 and 1 units nothing is triggered, so the slide state lasts until
            // arrival. Example: 8 units away while running right sets state 12.
            if (m_nav.remainingDistance <= 15 && m_nav.remainingDistance > 1)
            {
                Slide();
            }
            else if (m_nav.remainingDistance <= 0.5)
            {             
                // Arrival gives control back and sets the cover pose; m_isMove turning false keeps
                // this branch from repeating.
                TurnFace();
                WalkingFastAudio.instance.Stop();

                if (SceneManager.Instance.m_isGuide)
                {                    
                    if (!FightUIManager.instance.m_isShowMoveButton)
                    {
                        FightUIManager.instance.ShowGuideMove();
                    }
                }
            }
        }


        if (m_isGraduallyRoatate)
        {
            // Moves 20 percent of the remaining way each frame and stops once quaternion x, y and
            // z are each within 0.1; w is not compared.
            transform.rotation = Quaternion.Lerp(transform.rotation, m_targertRoatateAngle, 0.2f);
            if (Mathf.Abs(transform.rotation.x - m_targertRoatateAngle.x) < 0.1f)
            {
                if (Mathf.Abs(transform.rotation.y - m_targertRoatateAngle.y) < 0.1f)
                {
                    if (Mathf.Abs(transform.rotation.z - m_targertRoatateAngle.z) < 0.1f)
                    {
                        m_isGraduallyRoatate = false;
                    }
                }
            }
        }

    }

    void Slide()
    {
        if (m_isRunToRight)
        {
            m_anim.SetInteger(m_hash.m_state, (int)ActionType.slideRight);
        }
        else
        {
            m_anim.SetInteger(m_hash.m_state, (int)ActionType.slideLeft);
        }
    }

    public void HideAnim()
    {
        // Acts only while the player has control, so it does nothing during a run.
        if (!m_isUnderControl)
        {
            return;
        }
        PlayerShootF.instance.m_isStandUp = false;
        FightUIManager.instance.SetSniperScope(false);
        m_camera.transform.parent = null;
        FightUIManager.instance.SetMainGameraView(60);
        TurnFace();
    }
    

    public void ChangeMagazine()
    {
        PlayerShootF.instance.m_isStandUp = false;
        FightUIManager.instance.SetSniperScope(false);
        m_camera.transform.parent = null;
        FightUIManager.instance.SetMainGameraView(60);
        //更换弹夹
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.changeMagazine);
    }

    public void SceneSucessHide()
    {
       
        PlayerShootF.instance.m_isStandUp = false;
        FightUIManager.instance.SetSniperScope(false);
        m_camera.transform.parent = null;
       
        TurnFace();

    }

    public void ShootAnim()
    {
        PlayerShootF.instance.m_isStandUp = true;
        //射击中
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.shootRight);

    }
    public void AimAnim()//瞄准
    {
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.aimRight);
    }
    public void RunAnim()
    {
        //跑动
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.run);
    }

    public void MoveTorRight()
    {

        BombInHandAudio.instance.Stop();
        // Ignored during a run (no control), in camera follow mode, and at the last point.
        if (!m_isUnderControl|| SceneManager.Instance.GetCameraFollow())
        {
            return;
        }
        if (m_currentPointNumber + 1 >= m_destinatinoArr.Count)
        {
            return;
        }
        PlayerShootF.instance.StopAttack();

        //人物移动报数
        if (Random.value <= 0.5f)
        {
            PlayerMoveAudio.instance.Play();
        }

        GameObject.Find("Main Camera").transform.parent = null;
        FightUIManager.instance.SetMainGameraView(60);
        // Faces +90 yaw to run right; MoveToLeft uses -90.
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, 90, transform.eulerAngles.z);
        // A held bomb or rocket is put away before running.
        if (PlayerShootF.instance.m_isBombInHand)
        {           
            PlayerShootF.instance.TakeBackBomb();
        }
        else if (PlayerShootF.instance.m_isRocketInHand)
        {
            PlayerShootF.instance.TakeBackRocket();
        }
        // Control comes back only when Update sees arrival and calls TurnFace.
        m_isUnderControl = false;
        m_nav.enabled = true;
        PlayerShootF.instance.m_isStandUp = false;
        FightUIManager.instance.SetSniperScope(false);
        m_isRunToRight = true;
        m_currentPointNumber++;
        FightUIManager.instance.ShowArrow(ArrowDirection.left);
        // Reaching the last index hides the right arrow, and the clamp keeps the index inside the
        // list.
        if (m_currentPointNumber >= m_destinatinoArr.Count - 1)
        {
            m_currentPointNumber = m_destinatinoArr.Count - 1;

            FightUIManager.instance.HideArrow(ArrowDirection.right);
        }
        m_isMove = true;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.run);
        SetDestination();
    }

    public void MoveToLeft()
    {
        BombInHandAudio.instance.Stop();
        if (!m_isUnderControl || SceneManager.Instance.GetCameraFollow())
        {
            return;
        }
        // Same steps as MoveTorRight in the other direction: refuses at index 0 and hides the left
        // arrow once index 0 is reached.
        if (m_currentPointNumber - 1 < 0)
        {
            return;
        }
        PlayerShootF.instance.StopAttack();

        //人物移动报数
        if (Random.value <= 0.5f)
        {
            PlayerMoveAudio.instance.Play();
        }

        GameObject.Find("Main Camera").transform.parent = null;
        FightUIManager.instance.SetMainGameraView(60);
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, -90, transform.eulerAngles.z);

        if (PlayerShootF.instance.m_isBombInHand)
        {           
            PlayerShootF.instance.TakeBackBomb();
        }
        else if(PlayerShootF.instance.m_isRocketInHand)
        {
            PlayerShootF.instance.TakeBackRocket();
        }
        m_isUnderControl = false;
        m_nav.enabled = true;
        m_isRunToRight = false;
        PlayerShootF.instance.m_isStandUp = false;
        FightUIManager.instance.SetSniperScope(false);

        m_currentPointNumber--;
        FightUIManager.instance.ShowArrow(ArrowDirection.right);
        if (m_currentPointNumber <= 0)
        {
            FightUIManager.instance.HideArrow(ArrowDirection.left);
        }


        m_isMove = true;
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.run);
        SetDestination();
    }

    public void SetPlayerFaceTo()
    {
        // Fills m_FaceTo from the same point objects as m_destinatinoArr.
        m_FaceTo.Clear();
        int i = 1;
        int missionNum = SceneManager.Instance.GetCurrentMissionTh();
        GameObject targetPosition = GameObject.Find("Scene/Mission" + missionNum + "/PlayerPosition/p" + i);
        while (targetPosition != null)
        {
            i++;
            m_FaceTo.Add(targetPosition);
            targetPosition = GameObject.Find("Scene/Mission" + missionNum + "/PlayerPosition/p" + i);
        }
    }

    public void TurnFace()
    {
        m_isMove = false;
        m_isUnderControl = true;
        // Cover always faces +90 yaw whichever way the player came; state 4 is the cover pose.
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, 90, transform.eulerAngles.z);
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.squatRight);       
    }
    public void PickBomb()
    {

        PlayerShootF.instance.m_isStandUp = false;
        FightUIManager.instance.SetSniperScope(false);
        m_camera.transform.parent = null;
        FightUIManager.instance.SetMainGameraView(60);
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.pickBomb);
        m_anim.SetTrigger(m_hash.m_pickBombTrigger);
    }
    public void HoldBomb()
    {
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.holdBomb);
    }
    public void ThrowBomb()
    {
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.throwBomb);
    }

    public void HoldRocket()
    {
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.holdRocketRight);
    }
    public void LaunchRocket()
    {
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.launchRocketRight);
    }

    //到达目标点的剩余距离
    public float GetRemainingDistance()
    {
        // Returns 10 while a path is still being computed, a value above the 0.5 arrival distance.
        if (m_nav.pathPending == false)
        {
          return  m_nav.remainingDistance;       
        }
        return 10;
        
    }

    //获取控制
    public void SetControlled(bool state)
    {
        m_isUnderControl = state;
    }
    public bool GetControlled()
    {
        return m_isUnderControl;
    }

    //当前隐藏点位置
    public Vector3 GetCurrentHidePosition()
    {
        // The ArrayList indexer throws if m_currentPointNumber lies outside the list.
        return ((GameObject)m_destinatinoArr[m_currentPointNumber]).transform.position;
    }

    public void EndRagdoll()
    {
        //死亡默认状态
        m_bones = GetComponentsInChildren<Transform>();
        
        foreach (Transform bone in m_bones)
        {
            if (bone.rigidbody)
            {
                bone.rigidbody.isKinematic = true;
            }
            if (bone.collider)
            {
                bone.collider.isTrigger = true;
            }
        }
    }
    public Transform[] GetMyBones()
    {
        return m_bones;
    }

    /// <summary>
    /// Sends the agent to any point without setting m_isMove, so Update's slide and arrival
    /// handling does not run and control stays off until SetControlled or TurnFace is called.
    /// </summary>
    public void Move(Vector3 position)
    {
        SetControlled(false);
        m_nav.enabled = true;
        PlayerShootF.instance.m_isStandUp = false;
        FightUIManager.instance.SetSniperScope(false);
        GameObject.Find("Main Camera").transform.parent = null;
        FightUIManager.instance.SetMainGameraView(60);
        m_nav.SetDestination(position);
    }
    public void VictoryAnim()
    {
        SetControlled(false);
        PlayerShootF.instance.m_isStandUp = false;
        FightUIManager.instance.SetSniperScope(false);
        GameObject.Find("Main Camera").transform.parent = null;
        FightUIManager.instance.SetMainGameraView(60);

        // Turns to yaw 180 over several frames while the victory state (41) starts after one
        // second.
        GraduallyRotate(Quaternion.Euler(transform.eulerAngles.x, 180, transform.eulerAngles.z));
        StartCoroutine(Victory());
    }

    void GraduallyRotate(Quaternion angle)
    {
        m_targertRoatateAngle = angle;
        m_isGraduallyRoatate = true;  
    }

    IEnumerator Victory()
    {
        yield return new WaitForSeconds(1);
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.victory);

    }

    //汇报情况
    public void TurnBackeAndReport()
    {
        SetControlled(false);
        PlayerShootF.instance.m_isStandUp = false;
        FightUIManager.instance.SetSniperScope(false);
        GameObject.Find("Main Camera").transform.parent = null;
        FightUIManager.instance.SetMainGameraView(60);
        ReportAnim();
    }
   void ReportAnim()
    {
        // Shows the radio prop before the report animation, state 39.
        m_interphone.SetActive(true);
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.report);
    }

    //设置速度
    public void SetNavgationSpeed(float speed)
    {
        m_nav.speed = speed;
    }
    
    public void OverTheShelter()
    {
        //翻越动画
        m_anim.SetInteger(m_hash.m_state, (int)ActionType.overTheShelter);
        
    }
    public void Stop()
    {
        // Interrupts only the ShootRight state on layer 0, returning it to aim.
        if(m_anim.GetCurrentAnimatorStateInfo(0).IsName("ShootRight"))
        {
            m_anim.SetInteger(m_hash.m_state, (int)ActionType.aimRight);
        }
    }

    //当前目的地在m_destinationArr中的编号
    public int GetCurrentPointNum()
    {
        return m_currentPointNumber;
    }

    //目的地数组的长度
    public int GetDestionArrLength()
    {
        return m_destinatinoArr.Count;
    }
}
