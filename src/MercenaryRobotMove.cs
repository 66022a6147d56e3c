/*
 * Moves a robot mercenary to the first point of its mission chain,
 * "Scene/Mission{n}/Mercenary{m_id+1}/p1". There it alternates at random between standing and
 * standing with fire enabled, and re-picks its enemy target on a timer. It follows no further
 * points, throws nothing, and has no lock or focused-fire state.
 */
using UnityEngine;

public class MercenaryRobotMove : MonoBehaviour {
    private MercenaryData m_data;
	public float m_timeToChangeTarget = 30;                  //改变目标的时间
	/// <summary>
	/// Defaults to 1, so unless SetID runs before Start, the path uses "Mercenary2".
	/// </summary>
	private int m_id = 1;                                   //ID
	private float m_timeShoot = 5;                          //射击时间

	private float m_timeStand = 3;		                       	//	停留时间


	private Animator m_anim;
	private NavMeshAgent m_nav;

	public GameObject m_target;                             	//目标对象
	private bool m_isMove;

	private float m_timerChangeTarget;                      //改变目标TIMER

	private bool m_isRandomAction;

	private float m_currentActionTime;                      //当前动作持续时间

	private float m_timerAction;                            //动作计时器

	private int m_currentPointNum;                          //当前的点

	private AnimatorHashID m_hash;

    private MercenaryRobotShoot m_shoot;
    

    // Use this for initialization
    void Start(){

		m_anim = GetComponent<Animator>();
		m_nav = GetComponent<NavMeshAgent>();
		m_hash = GameObject.FindGameObjectWithTag("GameController").
			GetComponent<AnimatorHashID>();
		m_shoot = GetComponent<MercenaryRobotShoot>();

		//查找节点信息
		int missionTh = SceneManager.Instance.GetCurrentMissionTh();
	
		GameObject target = GameObject.Find("Scene/Mission"+missionTh+"/Mercenary"+(m_id+1) +"/p1");
		if(target!=null)
		{
			m_nav.SetDestination(target.transform.position);
			WalkAnim();
			// m_isMove only becomes true when p1 was found, so a missing point leaves the robot
			// idle with no random actions.
			m_isMove = true;
		}
		else{
			Debug.LogError("找不到Mission"+missionTh+"Mercenary"+m_id );
		}

		m_isRandomAction = false;
	}
	
	// Update is called once per frame
	void Update () {

		//是否需要更新敌对目标

		m_timerChangeTarget += Time.deltaTime;

		if(m_target == null || m_timerChangeTarget >= m_timeToChangeTarget)
		{
			m_timerChangeTarget = 0;//计时器归零
			
			UpdateTarget();
		}

		//到点了就开始放风
		if(m_isMove && !m_nav.pathPending
		   && m_nav.remainingDistance <= 0.5f)
		{
			// Arrival within 0.5 units enables random actions. m_currentActionTime starts at 0, so
			// the first RandomAction runs in this same frame.
			m_isMove = false;
			m_isRandomAction = true;
		}
		
		//放风计时器
		if(m_isRandomAction && !m_isMove)
		{
			m_timerAction +=Time.deltaTime;

			if(m_timerAction >= m_currentActionTime)
			{
				m_timerAction = 0;

				RandomAction();
			}
		}
	}


	public void SetID(int ID)
	{
		m_id = ID;
	}
	
	public void RunToNextMissionPoint(int missionID)
	{
		// Stops random actions and firing and walks to p1 of the given mission; the arrival check
		// restarts random actions there.
		m_isRandomAction = false;

        m_shoot.m_isShoot = false;
        m_shoot.SetGunFire(false);

		GameObject target = GameObject.Find("Scene/Mission"+missionID+"/Mercenary"+ (m_id + 1)+"/p1");
		m_nav.SetDestination(target.transform.position);
		
		WalkAnim();
        
        m_isMove = true;
	}

	//放风
	void RandomAction()
	{
		// Even odds: stand for m_timeStand (3 s) with fire off, or for m_timeShoot (5 s) with
		// MercenaryShoot.m_isShoot on. StandShoot uses the same standing state, so only that flag
		// differs between the two.
		if(Random.value < 0.5f)
		{
            m_shoot.m_isShoot = false;

            m_currentActionTime = m_timeStand;
			
			StandAnim();
		}
		else
		{
            m_shoot.m_isShoot = true;

            m_currentActionTime = m_timeShoot;

            StandShoot();
        }

	}



	#region 动作方法

	void StandAnim()
	{
		// Faces the target on the horizontal plane and calls SetGunFire(false) before setting the
		// stand state.
		if(m_target != null)
		{
			transform.LookAt(
				new Vector3(m_target.transform.position.x,transform.position.y,
				            m_target.transform.position.z));
		}

        m_shoot.SetGunFire(false);

        m_anim.SetInteger(m_hash.m_state, (int)ActionType.stand);
	}

	void StandShoot()
	{
		StandAnim();
	}

	#endregion

    //更新目标
    void UpdateTarget()
	{
		// Uses the same priority as MercenaryMove.UpdateTarget: a random infantry enemy, else the
		// first active robot, else a random drone. The old target is kept when none qualifies.
		GameObject[] enemy = GameObject.FindGameObjectsWithTag("enemy");
		GameObject[] enemyRobot = GameObject.FindGameObjectsWithTag("EnemyRobot");
		GameObject[] enemyPlane = GameObject.FindGameObjectsWithTag("EnemyUnmannedPlane");

		if(enemy.Length == 0 && enemyRobot.Length == 0 && enemyPlane.Length == 0)
		{
			return;
		}

		if(enemy.Length > 0)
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
		if (enemy.Length == 0 && enemyPlane.Length > 0)
		{
			m_target = enemyPlane[(Random.Range(0, enemyPlane.Length))];
		}

	}

	//跑步
	void WalkAnim()
	{
		m_shoot.SetGunFire(false);
		m_anim.SetInteger(m_hash.m_state, (int)ActionType.walk);
	}


}
