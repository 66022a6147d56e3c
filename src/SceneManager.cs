/*
 * Runs one level from start to results. Start collects the numbered Mission objects under Scene,
 * places the player and allies, then spawns the current mission's first enemy. Each death reported
 * to EnemyDeathReceiver raises a per-mission kill counter, which releases queued spawns, wakes
 * robots and decides when the mission ends, either on a kill total or on a boss's death.
 * InitNextMission then either moves the squad on, with Update spawning the next first enemy on
 * arrival, or hands over to SceneSuccess once every mission is done. SceneSuccess and SceneFail
 * save supplies and level progress before the results screen; in the running win modes,
 * FixedUpdate opens that screen when the player reaches the end position.
 */
using UnityEngine;
using System.Collections;

// 场景管理组件。
public class SceneManager : MonoBehaviour {

	
	/// <summary>
	/// Only read in the cameraFollow win mode, where true records three stars and shows the reward
	/// gun panel instead of the results screen.
	/// </summary>
	public bool m_isGuide; //判断是不是第一关练习.
	/// <summary>
	/// Indexed by enemy type: first and queued enemies use m_myType minus one, while the boss and
	/// its adds use m_myType directly.
	/// </summary>
	public GameObject[] m_enemyType; // 保存所有怪物的预制.
	/// <summary>
	/// Set to 1 in Start and only read through GetCurrentEnemyTh; nothing shown here changes it
	/// afterward.
	/// </summary>
	private int m_currentEnemyTh = 0; // 第几个敌人.
	
	private int m_currentMercenaryTh = 0; // 第几个雇佣兵.
	
    /// <summary>
    /// Assigned in Awake, so other objects can reach it from their own Start.
    /// </summary>
    public static SceneManager Instance;

    /// <summary>
    /// Holds Scene/Mission1, Mission2 and so on in order; its count decides when the last mission
    /// has been cleared.
    /// </summary>
    public ArrayList				m_mission_arr		= new ArrayList();	//跟mission相关信息的数组
	/// <summary>
	/// Points at the current mission's settings, which Update and EnemyDeathReceiver read; it is
	/// replaced in Start and in InitNextMission.
	/// </summary>
	private	MissionInfo				m_missioinInfo		= new MissionInfo();	//mission的一系列属性

    /// <summary>
    /// One-based, so the matching m_mission_arr entry is at this number minus one.
    /// </summary>
    [Tooltip("当前是第几个mission")]
    private int						m_currentMissionNum;	//当前是第几个mission
	
	/// <summary>
	/// Parallel to m_readyToCreateEnemyTime: the same index holds a spawn point and its delay, so
	/// both lists are always added to and removed from together.
	/// </summary>
	private ArrayList		m_readyToCreateEnemy	= new ArrayList();	//准备创建的敌人的出生地
	private ArrayList		m_readyToCreateEnemyTime	= new ArrayList();	//准备创建的敌人的时间
	
	public GameObject       m_player;	       // 保存人物的预制
	
	public int[]              m_mercenaryTempID;             // 临时记录上阵伙伴的id信息
	/// <summary>
	/// Indexed by each MercenaryData Id.
	/// </summary>
	public GameObject[]       m_mercenary;       // 存储佣兵的预制
	
	
	/// <summary>
	/// Live ally objects; dead allies are removed so mission changes only command those still
	/// alive.
	/// </summary>
	private ArrayList  m_mercenaryArr = new ArrayList(); // 保存佣兵的数据
	
	/// <summary>
	/// Reset to 0 whenever a mission starts, so spawn thresholds, wake counts and kill goals all
	/// count within one mission.
	/// </summary>
	[Tooltip("敌人死亡总数")]
	private int						m_enemyDownNum = 0;		//敌人死亡总数
	
	[Tooltip("玩家分数")]
	private int 			m_score				= 0;		//玩家分数
	
	/// <summary>
	/// Once true, EnemyDeathReceiver stops looking for a boss trigger and instead watches for the
	/// boss or its adds dying; Start and the move to a next mission set it back to false.
	/// </summary>
	private bool			m_isBossGenerate	= false;	//是否生成boss
	
	
	private bool			m_isRunToNextMission	= false;		//是否正在跑向下一个mission

	public WinMode			m_winMode;			    //通关结算模式

	private bool			m_isCameraFollow	= false; 
	/// <summary>
	/// Polled in FixedUpdate, which opens the results screen once the player arrives.
	/// </summary>
	private bool			m_isRunToEndPos		= false;

	private bool            m_isSuccess;            //是否成功

	private MercenaryData[] m_mercenaryData; // 保存雇佣兵的数据.
    
    void Awake() {
        Instance = this;
    }

    void Start() {
		m_isRunToNextMission = false;
		m_isBossGenerate = false;           // 是否在生成boss
		
		m_currentMissionNum = 1;            //初始化mission为第一个
		m_currentEnemyTh = 1;               // 初始化第1个敌人
		m_currentMercenaryTh = 1;           // 第1个雇佣兵
		
		// Searches until the first missing name: with Mission1 to Mission3 present and Mission4
		// absent, three missions are stored.
		int i = 1;
		GameObject mission = GameObject.Find("Scene/Mission" + i);
		while (mission != null) {
			i++;
			m_mission_arr.Add(mission);
			mission = GameObject.Find("Scene/Mission" + i);
		}


		// 初始化人物, 主佣兵
		GeneratePlayer();
		
        //获取关卡信息
		m_missioinInfo = GameObject.Find("Scene/Mission" + m_currentMissionNum).GetComponent<MissionInfo>();
		
		// 初始化辅助佣兵
		GenerateMercenary();
		
		//初始化第一个敌人
		GenerateFirstEnemy();
           
    }


	/// <summary>
	/// Spawns the player at Scene/StartPosition and makes the main camera's CameraTest follow it.
	/// </summary>
	void GeneratePlayer() {

		GameObject startPos = GameObject.Find ("Scene/StartPosition");
		GameObject playerTemp = (GameObject)Instantiate (m_player, startPos.transform.position, startPos.transform.rotation);

	    //摄像机锁定玩家
		GameObject cameraTemp = GameObject.Find("Main Camera");
		cameraTemp.GetComponent<CameraTest> ().m_target = playerTemp.transform;
	}
	
	/// <summary>
	/// Ally i spawns at the current mission's Mercenary(i+1) point, so two allies use Mercenary1
	/// and Mercenary2; Id 2 gets the robot mover, every other Id gets MercenaryMove.
	/// </summary>
	void GenerateMercenary() {
		
		m_mercenaryData = PlayerState.playerState.GetMercenary();
		
		if (m_mercenaryData.Length > 0) {
			for (int i = 0; i < m_mercenaryData.Length; i++) {
				
				GameObject mercenaryPos = GameObject.Find("Scene/Mission" + m_currentMissionNum + "/Mercenary" + (i + 1));
				GameObject mercenTemp = Instantiate(m_mercenary[m_mercenaryData[i].Id],mercenaryPos.transform.position, mercenaryPos.transform.rotation) as GameObject;
				
				if (m_mercenaryData[i].Id == 2) {
					mercenTemp.GetComponent<MercenaryRobotMove>().SetID(i);
				} else {
					mercenTemp.GetComponent<MercenaryMove>().SetID(i);
				}
				
				
				
				m_mercenaryArr.Add(mercenTemp);
				
			}
			
			
			
		}
	}
	
	// 佣兵死亡接收器
	public void MercnearyDeathReciver(GameObject mercen) {
		
		// ArrayList.Remove matches by reference and does nothing if the object is not in the list.
		m_mercenaryArr.Remove(mercen);
		
		
	}
	
	// 获取当前是第几个敌人.
	public int GetCurrentEnemyTh() {
		
		return m_currentEnemyTh;
		
	}
	
	
	//返回当前是第几个module
	public int GetCurrentMissionTh()
	{
		return m_currentMissionNum;
	}
	
	
	// 获取当前是第几个雇佣兵
	public int GetCurrentMercenaryTh() {

        return m_currentMercenaryTh;
        
    }
	
	
    void Update () {
        
        // 按时间生成boss
	    if (m_missioinInfo.m_missionMode==MissionMode.boss)
	    {
	        if (m_missioinInfo.m_isTimeGenerateBoss)
	        {
	            if (!m_isBossGenerate)
	            {
	                // StartCoroutine runs InitBoss up to its first yield at once, which sets
	                // m_isBossGenerate, so later frames do not start another boss.
	                StartCoroutine(InitBoss(m_missioinInfo.m_afterTimeGenerateBoss));
	            }
	        }
	    }
	    
	    
	    //跑向下一个mission
	    if (m_isRunToNextMission)
	    {
	        PlayerShootF.instance.m_isRecoverShake = false;
	        // Once the player is within 0.5 units of its destination, control returns and the
	        // mission's first enemy spawns.
	        if (PlayerMovementsF.instance.GetRemainingDistance() <= 0.5f) {

                m_isRunToNextMission = false;
                PlayerMovementsF.instance.SetControlled(true);
                GenerateFirstEnemy();
            }
        }

    }

    void FixedUpdate() {

        if (m_isRunToEndPos) {
			if (PlayerMovementsF.instance.GetRemainingDistance() <= 0.2f) {
				m_isRunToEndPos = false;
				FightUIManager.instance.Account(true);
			}
		}

    }

   
    /// <summary>
    /// Kept back until the mission's kill count reaches the point's m_afterNumCreateThisEnemy: with
    /// a threshold of 3 and 1 kill, the point is queued, and the third kill restarts this
    /// coroutine, which then waits the stored delay and spawns. Type 8 gets the robot mover, type
    /// 11 the unmanned plane mover, and all others EnemyMovement.
    /// </summary>
    public IEnumerator GenerateNextEnemy(float time,Transform nextEnemy)
    {
        if (nextEnemy==null)
        {
            yield break;
        }
        
        if (m_enemyDownNum < nextEnemy.GetComponent<EnemyStartPosition>().m_afterNumCreateThisEnemy)
        {
            m_readyToCreateEnemy.Add(nextEnemy);
            m_readyToCreateEnemyTime.Add(time);
            yield break;
        }
        yield return new WaitForSeconds(time);
		
		
        int type = (int)nextEnemy. GetComponent<EnemyStartPosition>().m_myType;
        GameObject enemy = Instantiate(m_enemyType[type - 1], nextEnemy.position, nextEnemy.rotation) as GameObject;
		
		
        if (type == (int)HumanType.jijia_8) {
            enemy.GetComponent<EnemyRobotMovement>().SetInfo(nextEnemy);
        } else if (type == (int)HumanType.unmannedPlane_11) {
            enemy.GetComponent<EnemyUnmannedPlaneMove>().SetInfo(nextEnemy);
        } else {
            enemy.GetComponent<EnemyMovement>().SetInfo(nextEnemy);
        }
    }
	
	// 敌人死亡接收器
	  public void EnemyDeathReceiver(Transform deathEnemy,Transform pos)
    {
        // Counted before any check, so thresholds below compare against the total including this
        // death.
        m_enemyDownNum++;
		//刷怪逻辑
        if (m_readyToCreateEnemy.Count > 0)
        {
            // After RemoveAt, i-- makes the loop recheck the same index, which now holds the next
            // entry; without it, two ready entries in a row would leave the second one queued.
            for (int i = 0; i < m_readyToCreateEnemy.Count; i++)
            {
                if (m_enemyDownNum >= ((Transform)m_readyToCreateEnemy[i]).GetComponent<EnemyStartPosition>().m_afterNumCreateThisEnemy)
                {
                    StartCoroutine(GenerateNextEnemy((float)m_readyToCreateEnemyTime[i], (Transform)m_readyToCreateEnemy[i]));
                    m_readyToCreateEnemy.RemoveAt(i);
                    m_readyToCreateEnemyTime.RemoveAt(i);
                    i--;
                }
            }
        }



        //将机器人motor唤醒
        GameObject[] allRobot = GameObject.FindGameObjectsWithTag("EnemyRobot");
        if (allRobot.Length>0)
        {
            for (int i = 0; i < allRobot.Length; i++)
            {
                Transform robot = allRobot[i].GetComponent<EnemyRobotMovement>().GetInfo();
                bool isNumWake = robot.GetComponent<EnemyStartPosition>().m_robotInfo.m_isNumToAwake;
                if (isNumWake)
                {
                    int numToAwake = robot.GetComponent<EnemyStartPosition>().m_robotInfo.m_numToAwake;
                    if (m_enemyDownNum >= numToAwake)
                    {
                        allRobot[i].GetComponent<EnemyRobotMovement>().SetActive();
                    }
                }
                bool isKillWake = robot.GetComponent<EnemyStartPosition>().m_robotInfo.m_isKillAwake;
                if (isKillWake)
                {
                    if (deathEnemy== robot.GetComponent<EnemyStartPosition>().m_robotInfo.m_killWhoToAwake)
                    {
                        allRobot[i].GetComponent<EnemyRobotMovement>().SetActive();
                    }
                }
            }
        }
		
		
		
		//mission进度判断
        switch (m_missioinInfo.m_missionMode)
        {
            // Classic missions end when the kill count reaches m_enemyNum.
            case MissionMode.classic:
                if (m_enemyDownNum == m_missioinInfo.m_enemyNum)
                {
                    PlayerShootF.instance.HideGunFire();
                    StartCoroutine(InitNextMission(pos));
                }
                break;

            case MissionMode.boss:
                // Before the boss exists, it appears after a set number of kills or after a chosen
                // enemy dies, in that order of precedence.
                if (!m_isBossGenerate)
                {
                    if (m_missioinInfo.m_isNumGenerateBoss && m_enemyDownNum >= m_missioinInfo.m_numToGenerateBoss)
                    {
                        StartCoroutine(InitBoss(m_missioinInfo.m_afterTimeGenerateBoss));
                    }
                    else if (m_missioinInfo.m_isDeathGenerateBoss && deathEnemy == m_missioinInfo.m_whichDeath)
                    {
                        StartCoroutine(InitBoss(m_missioinInfo.m_afterTimeGenerateBoss));
                    }
                }
                else
                {
                    // Once the boss is out, its death ends the mission, while a dead add is
                    // respawned at its own point with a fresh enemy of the same type.
                    if (deathEnemy == m_missioinInfo.m_boss)
                    {
                        PlayerShootF.instance.HideGunFire();
                        StartCoroutine(InitNextMission(pos));
                    }
                    else
                    {
                        for (int i = 0; i < m_missioinInfo.m_belongToBoss.Length; i++)
                        {
                            if (deathEnemy==m_missioinInfo.m_belongToBoss [i])
                            {
                                Transform addPos = m_missioinInfo.m_belongToBoss[i];
                                int rightEnemyType = ( int )addPos.GetComponent<EnemyStartPosition>().m_myType;
                                GameObject enemy = Instantiate(m_enemyType[rightEnemyType], addPos.position, addPos.rotation) as GameObject;
    							
                                enemy.GetComponent<EnemyMovement>().SetInfo(addPos);
                                break;
                            }
                        }
                    }
                }
                break;
        }
    }
	
	private void KillAllEnemy() {
		GameObject [] allEnemy = GameObject.FindGameObjectsWithTag("enemy");
		
		foreach (GameObject enemy in allEnemy) {
		}
	}
	
	
	//boss初始化
	private IEnumerator InitBoss(float time)
	{
		// Checked and set before the wait, so a second start during the delay exits at once.
		if (m_isBossGenerate)
		{
			yield break;
		}
		m_isBossGenerate = true;
		yield return new WaitForSeconds(time);
		Transform bossT = m_missioinInfo.m_boss;
		int type = ( int )(bossT).GetComponent<EnemyStartPosition>().m_myType ;
		// The boss and all of its adds spawn together after the delay, each with EnemyMovement.
		GameObject enemy = Instantiate(m_enemyType[type], bossT.position, bossT.rotation) as GameObject;
		enemy.GetComponent<EnemyMovement>().SetInfo(bossT);
		for (int i = 0; i < m_missioinInfo.m_belongToBoss.Length; i++)
		{
			Transform t = m_missioinInfo.m_belongToBoss[i];
			
			type =( int )t.GetComponent<EnemyStartPosition>().m_myType;
			enemy = Instantiate(m_enemyType[type], t.position, t.rotation) as GameObject;

			enemy.GetComponent<EnemyMovement>().SetInfo(t);
		}


 }
	// mission过关到下一个mission
    private IEnumerator InitNextMission(Transform enemy)
    {
        yield return new WaitForSeconds(0.5f);
        
        // 停止声音
        if (PlayerShootF.instance.m_gunType!=GunType.sniperRifle&&PlayerShootF.instance.m_gunType!=GunType.shotGun)
        {
            PlayerShootAudio.instance.Stop();    
        }
        else
        {
            FightUIManager.instance.SetSniperScope(false);
        }
        
		
		
        // Takes input away and resets the shooting state before the move or the win sequence.
        PlayerMovementsF.instance.SetControlled(false);
        PlayerShootF.instance.m_isStandUp = false;
        PlayerShootF.instance.HideGunFire();
        PlayerShootF.instance.m_isPressShoot = false;
        m_currentMissionNum++;
        m_enemyDownNum = 0;
        // With three missions, clearing the third raises the number to 4, which is more than 3, so
        // the level is won.
        if (m_currentMissionNum > m_mission_arr.Count)
        {
			
            StartCoroutine(SceneSuccess(enemy));
        }
        else
        {
			// 辅助佣兵播放跑到传送点跑的效果
			if(m_mercenaryArr.Count>0){
				for (int i = 0; i < m_mercenaryArr.Count; i++)
				{
					if (((GameObject)m_mercenaryArr[i]).GetComponent<MercenaryMove>()!=null) {
						((GameObject)m_mercenaryArr[i]).GetComponent<MercenaryMove>().RunToNextMissionPoint(m_currentMissionNum);
					} else if (((GameObject)m_mercenaryArr[i]).GetComponent<MercenaryRobotMove>() != null) {
						((GameObject)m_mercenaryArr[i]).GetComponent<MercenaryRobotMove>().RunToNextMissionPoint(m_currentMissionNum);
					} else {
						
						Debug.LogError("Something wrong about mercenary");
					}
				}
				
			}
			
			
		m_missioinInfo = ((GameObject)m_mission_arr[m_currentMissionNum-1]).GetComponent<MissionInfo>();
			m_isBossGenerate = false;
			// A nonzero point number means the player must walk; Update spawns the first enemy on
			// arrival, otherwise it spawns at once.
			if (m_missioinInfo.m_thePointNumPlayerBeing != 0)
			{
                PlayerMovementsF.instance.Init();
                m_isRunToNextMission = true;
			}
			else
			{
                GenerateFirstEnemy();
			}
            
            
        }
    }
	
	// 生成第一个怪兽
	 void GenerateFirstEnemy()
    {
		
        m_enemyDownNum = 0;
        Transform firstPos =GameObject.Find("Scene/Mission" + m_currentMissionNum).GetComponent<MissionInfo>().m_firstEnemy;
        EnemyStartPosition e = firstPos.GetComponent<EnemyStartPosition>();
        int rightEnemyType = (int)e.m_myType;
        // Uses type minus one and the same type 8 and 11 branches as GenerateNextEnemy.
        GameObject enemy = Instantiate(m_enemyType[rightEnemyType - 1], firstPos.position, firstPos.rotation) as GameObject;

        if (rightEnemyType == (int)HumanType.jijia_8)
        {
            enemy.GetComponent<EnemyRobotMovement>().SetInfo(firstPos);
        }
        else if (rightEnemyType == (int)HumanType.unmannedPlane_11)
        {
            enemy.GetComponent<EnemyUnmannedPlaneMove>().SetInfo(firstPos);
        }
        else
        {
            enemy.GetComponent<EnemyMovement>().SetInfo(firstPos);
        }
    }
	
	//通关某一关
	private IEnumerator SceneSuccess(Transform enemy)
	{
	    m_isSuccess = true;
        FightUIManager.instance.SetStarNum((int)StarRequirment.killAll,1);

        PlayerHealth.instance.HealthPointLeft();
        
        // 音效停止
        if (PlayerShootF.instance.m_gunType != GunType.sniperRifle && PlayerShootF.instance.m_gunType != GunType.shotGun)
        {
            PlayerShootAudio.instance.Stop();
        }
        
        // Supplies and progress are saved before the win animation, so the results screen reads
        // values that are already stored.
        PlayerState.playerState.SetSupplyNum(PlayerHealth.instance.m_healthPackNum,PlayerShootF.instance.m_bombNum,PlayerShootF.instance.m_rocketNum);
        PlayerState.playerState.PassLevel(FightUIManager.instance.GetStarNum(),true);
		// The results screen is opened by FixedUpdate once the player reaches Scene/EndPosition,
		// not here.
		if (m_winMode == WinMode.OverTheShelterRun)
		{
			Vector3 pos = GameObject.Find("Scene/EndPosition").transform.position;
            PlayerMovementsF.instance.Move(pos);
            PlayerMovementsF.instance.OverTheShelter();

            m_isRunToEndPos = true;
            yield return new WaitForSeconds(1f);
            PlayerMovementsF.instance.RunAnim();
		}
		else if (m_winMode == WinMode.ordinaryVictory)
		{
			PlayerMovementsF.instance.VictoryAnim();
            
            
			yield return new WaitForSeconds(1f);
			FightUIManager.instance.Account(true);
		}
		else if (m_winMode == WinMode.turnBackAndWalkAway)
		{
            // Also relies on FixedUpdate to open results at the end position, with navigation
            // speed raised to 10.
            PlayerMovementsF.instance.TurnBackeAndReport();
            Vector3 pos = GameObject.Find("Scene/EndPosition").transform.position;
            PlayerMovementsF.instance.Move(pos);
			PlayerMovementsF.instance.TurnBackeAndReport();
            m_isRunToEndPos = true;
			PlayerMovementsF.instance.SetNavgationSpeed(10);
		}
		else if (m_winMode == WinMode.cameraFollow)
		{
            PlayerMovementsF.instance.SceneSucessHide();
            
            
            

            // WaitForSeconds uses scaled time, so at timeScale 0.2 the 0.8 second wait lasts 4
            // real seconds before normal speed returns.
            SetCameraFollow(true,enemy,4f);
            yield return new WaitForSeconds(0.8f);
            Time.timeScale = 1;
            if (m_isGuide)
            {
                // The guide level records three stars on top of the star count already saved
                // above.
                PlayerState.playerState.PassLevel(3, true);
                FightUIManager.instance.SetRewardGunPanel(true);
            }
            else
            {
                FightUIManager.instance.Account(true);    
            }
            
		}
        
        

	}

 
    /// <summary>
    /// Loads the scene at build index 0.
    /// </summary>
    public void Continue()
    {
        // 回到首页.
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Saves supplies and progress as a failed attempt, then shows the results screen.
    /// </summary>
    public void SceneFail()
    {
        m_isSuccess = false;
        PlayerState.playerState.SetSupplyNum(PlayerHealth.instance.m_healthPackNum, PlayerShootF.instance.m_bombNum, PlayerShootF.instance.m_rocketNum);
        PlayerState.playerState.PassLevel(FightUIManager.instance.GetStarNum(), false);
        FightUIManager.instance.Account(m_isSuccess);
    }


    public void SetCameraFollow(bool state)
    {
        m_isCameraFollow = state;
    }



	/// <summary>
	/// Slows time to 0.2, stops shooting, hides the UI and turns the camera to the target;
	/// RecoverCameraFollow undoes all of this after followTime.
	/// </summary>
	public void SetCameraFollow(bool state,Transform target,float followTime)
	{
		Time.timeScale = 0.2f;
	    m_isCameraFollow = state;
		
	    PlayerShootF.instance.Stop();
	    CameraTest.instance.SetCameraFollow(target);
        FightUIManager.instance.SetUIPanel(false);

        StartCoroutine(RecoverCameraFollow(followTime));
	}
	private IEnumerator RecoverCameraFollow(float time)
	{
        // Scaled time: if the win sequence restores timeScale after 0.8 scaled seconds, the
        // remaining 3.2 of the 4 seconds pass at normal speed.
        yield return new WaitForSeconds(time);
        Time.timeScale = 1;
        // Returns the camera to whatever object is tagged Player.
        GameObject target = GameObject.FindGameObjectWithTag("Player");
        CameraTest.instance.RecoverCamerFollow(target.transform);
        SetCameraFollow(false);
        FightUIManager.instance.SetUIPanel(true);
	}

    public bool GetCameraFollow()
    {
        return m_isCameraFollow;
    }
	
}
