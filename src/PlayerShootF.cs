/*
 * Runs the player's combat: hit-scan gun fire from the screen centre, damage and hit effects
 * chosen by the target's tag, reloads, swapping between two guns, bombs and rockets that are
 * raised and then released, a timed focus order for mercenaries, and bomber runs. Unity calls
 * Start once, then Update every frame for timers, recoil recovery, automatic releases and input,
 * and FixedUpdate for the crosshair and focus-target raycasts. The equipped gun's stats are copied
 * out of m_gunData[0] into working fields. Flags such as m_isStandUp, m_isInChangeMagazine,
 * m_isRecoverShake and the in-hand flags decide what each call does. A static instance and public
 * methods serve outside callers, and several actions take two calls: the first raises or aims, the
 * second fires or throws.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Shoot reads PlayerMovementsF from this same object, while every other method goes through
/// PlayerMovementsF.instance; both are expected to be the same component.
/// </summary>
public class PlayerShootF : MonoBehaviour
{
    #region private field
    private Camera m_camera;        //摄像机
    private Camera m_uicamera;      //ui相机
    private Ray m_ray;              //射线
    private RaycastHit m_hit;       //射线碰撞到的对象
    [Tooltip("产生暴击的几率，0到1的小数")]
    private float m_criticalHitRate;    //暴击的几率
    [Tooltip("暴击时伤害提升的倍数，0到1的小数")]
    private float m_criticalDamage;     //暴击伤害提升的比列
    [Tooltip("普攻伤害")]
    private float m_damage;             //普通攻击的伤害
    [Tooltip("爆头伤害的倍数，0到1的小数")]
    private float m_headShotDamage;    //暴头增加伤害的倍率
    /// <summary>
    /// Seconds since the last shot, grown every frame in Update; a shot fires only once it reaches
    /// m_timeBetweenTwoBullets, and Shoot sets it back to zero when it fires.
    /// </summary>
    private float m_timer = 0.0f;              //计时器
    [Tooltip("两枪之间的时间")]
    private float m_timeBetweenTwoBullets;     //两枪之间要等待的时间，影响射速
    /// <summary>
    /// Set true by the aiming branch of Shoot and by raising a rocket; while it is false, Shoot
    /// only aims instead of firing. After Start, nothing in this class sets it back to false.
    /// </summary>
    public bool m_isStandUp = false;           //防止角色在走路时看到枪头，同时为了限制射击时人物必须站起来才能射击
    /// <summary>
    /// While true, Update keeps calling Shoot and grows m_timeGunPress; StopAttack and Stop clear
    /// it, and the editor Space key sets it.
    /// </summary>
    public bool m_isPressShoot = false;        //用来新手引导阶段判断无限子弹
    private bool m_isInChangeMagazine = false; //是否正在换弹药
    /// <summary>
    /// Rounds left in the equipped gun. ChangeMagazine refills it to m_gunData[0].Size, and
    /// ChangeGun swaps it with the stored count of the other gun.
    /// </summary>
    private int m_currentBulletNum;            //弹匣中的子弹数量
    /// <summary>
    /// Used as an index into m_gunFire and compared with fixed ids to choose the shot and release
    /// sounds.
    /// </summary>
    private int m_currentGunID = 0;            //当前枪的id
    public GunType m_gunType = GunType.rifle;  //枪的类型的
    /// <summary>
    /// Reload duration in seconds, copied from the gun's Speed value; ChangeMagazine waits this
    /// long.
    /// </summary>
    private float m_timeToChangeMagazine = 0f; //换弹的时间

    [Tooltip("枪的精准率")]
    private float m_accurate = 0f;              //枪的精准率
    [Tooltip("枪的后坐力")]
    private float m_recoil;                     //枪的后坐力
    [Tooltip("枪按住的时间，用来做射击偏移")]
    private float m_timeGunPress = 0.0f;        //枪按住的时间，用来做射击偏移

    /// <summary>
    /// Saved ammo for each original gun slot. m_isFirstGun tracks which one is live, because the
    /// two m_gunData entries trade places on every change.
    /// </summary>
    private int m_firstGunCurrentBulletsNum;   //第一把枪当前的子弹数
    private int m_secondGunCurrentBulletsNum;  //第二把枪当前的子弹数

    [Tooltip("多少秒后达到最大射击偏移")]
    public float m_timeReachGunMaxOffset;        //多少秒后达到最大射击偏移

    public bool m_isConcentrate = false;       //ai是否进入集中攻击模式
    public int m_bombNum = 0;                  //拥有的炸弹数量
    /// <summary>
    /// Bombs thrown in this fight, reported to the star-requirement UI after each throw.
    /// </summary>
    private int m_useBombNum = 0;              //当前所使用的炸弹数量
    public float m_bombWaitTime;               //多少秒后炸弹会自动爆炸, 这个时间最好比炸弹的发射到爆炸的时间多0.25秒
    /// <summary>
    /// Seconds a bomb has been held; AutoFireInTheHole throws it once this reaches m_bombWaitTime.
    /// </summary>
    public float m_bombTimer = 0;
    public bool m_isBombInHand = false;      //右手是否持有炸弹
    /// <summary>
    /// True lets a bomb be raised or thrown. The throw and TakeBackBomb set it false, and nothing
    /// in this class sets it true again after Start.
    /// </summary>
    public bool m_isBombCoolDown = true;       //炸弹是否冷却
    /// <summary>
    /// Same rule for rockets: LaunchRocket's firing step and TakeBackRocket set it false, and only
    /// Start sets it true in this class.
    /// </summary>
    public bool m_isRocketCoolDown = true;     //火箭是否冷却
    public bool m_isRocketInHand = false;    //右手是否持有火箭
    public int m_rocketNum = 0;                //拥有的火箭数量
    /// <summary>
    /// Seconds a rocket has been held; AutoLaunchRocket fires it once this reaches
    /// m_rocketWaitTime.
    /// </summary>
    public float m_rocketTimer = 0;            //火箭的计时器
    public float m_rocketWaitTime;             //多少秒后火箭会自动发射, 这个时间最好比炸弹的发射到爆炸的时间多0.25秒
    public GameObject m_rocketPrefab;
    /// <summary>
    /// Rockets fired in this fight, reported to the star-requirement UI.
    /// </summary>
    private int m_useRocketNum = 0;            //当前所使用的火箭弹数量
    public float shootOffset;              //射击时的提梢 
    public GameObject[] fireEffect;          //射击时的枪口火光特效
    public GameObject bombPrefab;            //炸弹的预置
    /// <summary>
    /// Seconds since Concentrate started; the order ends when this reaches m_concentrateTime.
    /// </summary>
    public float m_timerConcentrate;        //集中时间的计时器
    public int m_airSupportNum;             //拥有的战机支援数量
    public float m_bomberMoveTime;          //战机移动的需要的时间
    public GameObject m_bomberPrefab;       //战机支援的预设
    public GameObject m_missile;            //追踪导弹
    private GameObject m_bomberRoot;        //战机支援飞行的根节点  
    /// <summary>
    /// Filled by InitAirSupportPoint from the children p1, p2, … in order; AirSupport spawns the
    /// bomber at index 0, so at least one point is required.
    /// </summary>
    private Transform[] m_bomberPoints;     //战机支援的点
    public Transform m_bombCreatePos;       //炸弹的生成地点
    public Transform m_rocketCreatePos;     //火箭的生成地点
    public GameObject m_rocketMagazine;     //火箭弹弹夹
    /// <summary>
    /// Camera angles captured at a sniper shot; the recovery in Update computes each frame's pitch
    /// from this stored value, not from the camera's current pitch.
    /// </summary>
    private Vector3 m_tempCameraEulerAngle; //记录开枪完成时摄像机的角度
    public bool m_isRecoverShake;           //开枪后是否进行摄像机的恢复抖动
    /// <summary>
    /// Android only. While true, Update turns the player's pitch back at m_normalGunRecoverSpeed
    /// until m_currentNormalGunBounce reaches zero.
    /// </summary>
    private bool m_isGunRecoverShake;       //是否用来做普通枪械后坐力恢复

    /// <summary>
    /// Extra kick added on top of m_normalGunBouce for each shot while the trigger is held. It
    /// grows by 0.02 per shot up to m_normalGunMaxAddBounce and resets to 0 on release or reload.
    /// </summary>
    public float m_normalGunCurrentAddBounce;//增加的抖动
    private float m_normalGunRecoverSpeed;  //恢复的速度
    /// <summary>
    /// Total pitch the player currently carries from gun kick, capped at m_maxNormalGunBonce by
    /// GunShake.
    /// </summary>
    public float m_currentNormalGunBounce;  //当前的后坐力
    /// <summary>
    /// Sniper recovery progress. It grows at three times real time, so with m_recoverTime at 0.4
    /// the recovery ends after about 0.13 s.
    /// </summary>
    private float m_timerRecover;           //计时器
    /// <summary>
    /// The bomb currently parented to the hand, kept so the throw step and TakeBackBomb can act on
    /// it.
    /// </summary>
    private GameObject m_bombCreate=null;        //生成的炸弹;
    private GameObject m_rocketCreate = null;         //携带的火箭
    #endregion

    #region public field

    /// <summary>
    /// While false, Update does not fire, and ChangeMagazine and ChangeGun return early; ChangeGun
    /// sets it false and starts the UI countdown.
    /// </summary>
    public bool m_isChangeGunCoolDown = true;   //切换枪械是否冷却
    /// <summary>
    /// Index 0 always holds the equipped gun, because ChangeGun swaps the two entries. InitGunData
    /// replaces the array with GetRolesGun's result, which must have at least two entries.
    /// </summary>
    public GunData[] m_gunData = new GunData[2];   //2把枪的数据
    /// <summary>
    /// True while the gun that started in slot 0 is equipped; it selects which saved ammo count
    /// ChangeGun stores into and which it restores from.
    /// </summary>
    private bool m_isFirstGun = true;       //记录是第几把枪
    //集中攻击
    public int m_concentrateNum=5;                  //可集中的次数
    /// <summary>
    /// Seconds a focus order lasts before ConcentrateCountDown ends it.
    /// </summary>
    public float m_concentrateTime=5;               //集中的持续时间
    /// <summary>
    /// True lets Concentrate start. Concentrate sets it false, and nothing in this class sets it
    /// back.
    /// </summary>
    public bool m_isConcentrateCoolDown=true;       //集中的冷却时间
    #endregion
    [Tooltip("被击中飙血特效")]
    public GameObject[] m_beingShotBloodPrefab;
    [Tooltip("击中地面粒子特效")]
    public GameObject m_hitGroundPrefab;
    [Tooltip("散弹枪击中地面粒子特效")]
    public GameObject m_shotGunHitGroundPrefab;
    [Tooltip("击中boss粒子特效")]
    public GameObject m_hitBossPrefab;
    public float m_normalGunRecoverTime = 0.1f;
    /// <summary>
    /// Android kick tuning used by GunShake: m_normalGunBouce is the base kick per shot,
    /// m_normalGunMaxAddBounce caps the extra kick, and m_maxNormalGunBonce caps the total pitch
    /// carried.
    /// </summary>
    public float m_maxNormalGunBonce = 0.8f;
    public float m_normalGunBouce=0.2f;
    public float m_normalGunMaxAddBounce = 0.3f;
    /// <summary>
    /// Sniper recovery in Update moves the camera pitch by up to m_bounce degrees as its timer runs
    /// up to m_recoverTime.
    /// </summary>
    public float m_recoverTime = 0.4f;
    public float m_bounce = 3f;
    //枪械相关
    public GameObject[] m_guns;               //2把枪的游戏对象
    /// <summary>
    /// Muzzle flash objects indexed by gun id, not by slot. Shoot shows the active one; StopAttack,
    /// Stop, ChangeMagazine and HideGunFire hide it.
    /// </summary>
    public GameObject[] m_gunFire;            //2把枪的枪火
    public GameObject m_gunLine;              //枪线指示线
    public GameObject m_gunFireLine;          //枪口火焰指示线
    /// <summary>
    /// World length of the tracer segment drawn by ShowGunFireLine.
    /// </summary>
    public float m_gunFireLength;             //枪口火焰指示线的距离
    /// <summary>
    /// Flips on every tracer, so consecutive shots alternate between a segment near the muzzle and
    /// one ending at the hit point.
    /// </summary>
    private bool m_isGunFireChange;           //枪口火焰指示线变化
    public GameObject m_shotMetalParticle;    //枪击中金属撞击的粒子
    public GameObject m_shotShelterParticle;  //枪击中掩体的粒子
    public bool m_isLaunchRocket;             //是否开火过火箭

    /// <summary>
    /// Assigned in Start, so the last instance to start is the one this field refers to.
    /// </summary>
    public static PlayerShootF instance;
    void Start()
    {
        instance = this;
        // Bomb and rocket counts are capped at three each: with 5 owned the fight gets 3, and with
        // 2 owned it gets 2.
        if (PlayerState.playerState.BombNum >= 3)     //拥有数量大于等于3个时候 出战3个 否则出战炸弹的数量
        {
            m_bombNum = 3;
        }
        else
        {
            m_bombNum = PlayerState.playerState.BombNum;
        }

        if (PlayerState.playerState.RocketNum >= 3)
        {
            m_rocketNum = 3;
        }
        else
        {
            m_rocketNum = PlayerState.playerState.RocketNum;
        }

        // Must run before the UI calls at the end of Start, which read m_currentBulletNum and
        // m_gunData as this call sets them.
        InitGunData();            //初始化两把枪的数据
        m_timer = 0f;             //计时器
        // Both cameras are found by scene path. The main camera casts every aiming ray, and the UI
        // camera turns screen positions into positions for the damage numbers.
        m_camera = GameObject.Find("Main Camera").GetComponent<Camera>();  //摄像机组件
        m_uicamera = GameObject.Find("FightUI Root/Camera").GetComponent<Camera>();
        m_timeGunPress = 0f;      //枪械按压计时器
        m_isStandUp = false;      //是否在准备射击状态
        m_isPressShoot = false;   //是否持续射击状态
        m_isBombCoolDown = true;  //是否处于炸弹冷却
        m_isBombInHand = false;   //是否炸弹手持
        m_isRocketCoolDown = true;//是否处于火箭冷却
        m_isRocketInHand = false; //是否火箭手持
        m_isInChangeMagazine = false;
        m_isConcentrateCoolDown = true;
        // Requires a scene object named BomberPosition with children named p1, p2, … .
        InitAirSupportPoint();    //战机支援点
        UIConcentrate.instance.SetConcentrateNum(m_concentrateNum.ToString());
        FightUIManager.instance.ShowBulletNum(m_currentBulletNum, m_gunData[0].Size);
    }

    void Update()
    {
        // Grows whatever the input, so the first shot after a pause can fire at once.
        m_timer += Time.deltaTime;            //枪械射击计时器
        if (m_isPressShoot)
        {
            // Accumulates only while shooting is held and is then clamped, so the ratio in
            // GetRecoil never goes above 1.
            m_timeGunPress += Time.deltaTime;  //枪械按下计时器
            if (m_timeGunPress >= m_timeReachGunMaxOffset)   //超过达到最大射击偏移的时间
            {
                m_timeGunPress = m_timeReachGunMaxOffset;    //设置枪械按下计时器为达到最大射击偏移的时间
            }
        }
        //摄像机恢复动画（狙击枪的）//控制
        if (m_isRecoverShake&&PlayerMovementsF.instance.GetControlled())
        {
            // The timer advances at three times real time, and the lerp moves the pitch from the
            // recorded angle toward that angle minus m_bounce. With m_bounce at 3, halfway through
            // gives 1.5 degrees. It runs only while PlayerMovementsF reports control.
            m_timerRecover += 3 * Time.deltaTime;
           float recoverShake= Mathf.Lerp(0, m_bounce, m_timerRecover / m_recoverTime);
           m_camera.transform.eulerAngles = new Vector3(m_tempCameraEulerAngle.x - recoverShake, m_camera.transform.eulerAngles.y, m_camera.transform.eulerAngles.z);
            // Clearing m_isRecoverShake unblocks Shoot. An empty magazine then reloads; otherwise
            // the aim animation is put away.
            if(m_timerRecover>=m_recoverTime)
            {
                m_isRecoverShake = false;
                m_timerRecover = 0;
                if (m_currentBulletNum <= 0)
                {
                    StartCoroutine(ChangeMagazine());
                }
                else
                {
                    PlayerMovementsF.instance.HideAnim();
                }
            }
        }

        //普通枪械后坐力抖动恢复//控制
        if (Application.platform == RuntimePlatform.Android&&m_isGunRecoverShake&&PlayerMovementsF.instance.GetControlled())   //安卓下
        {
            // Each frame removes deltaTime times the speed from the stored kick and turns the
            // player's pitch back by the same angle. It stops once the stored kick is used up.
            m_currentNormalGunBounce -= Time.deltaTime * m_normalGunRecoverSpeed;        //抬起
            float angle = Time.deltaTime * m_normalGunRecoverSpeed;
            transform.eulerAngles = new Vector3(transform.eulerAngles.x + angle, transform.eulerAngles.y, transform.eulerAngles.z);
            if(m_currentNormalGunBounce<=0)
            {
                m_isGunRecoverShake = false;
            }
        }
        // Automatic releases of a held bomb or rocket and the focus countdown run every frame on
        // every platform, whatever the input.
        AutoFireInTheHole();           //自动扔炸弹
        AutoLaunchRocket();            //自动发射火箭
        ConcentrateCountDown();        //集中攻击倒计时

        if (Application.platform == RuntimePlatform.Android)            //安卓下的控制模式
        {
            // On Android, fire continues while the trigger is held, limited by m_timer and the
            // gun-change cooldown. On release the extra kick resets, so the next burst starts at
            // the base kick.
            if (m_timer >= m_timeBetweenTwoBullets && m_isPressShoot&&m_isChangeGunCoolDown)
            {
                Shoot();
            }
            else if(!m_isPressShoot)
            {
                m_normalGunCurrentAddBounce = 0;   //抖动增加重置为0
            }
	    }
        else if (Application.platform == RuntimePlatform.WindowsEditor)            //模拟器下的控制模式
        {

           
            // The editor keys form one else-if chain, so while Space is held, the E, Q and release
            // checks are skipped that frame. Space throws or launches a raised bomb or rocket
            // before it shoots. Update handles no input on platforms other than Android and the
            // Windows editor.
            if (Input.GetKey(KeyCode.Space))     //空格射击
            {
                if (m_isBombInHand)
                {
                    FireInTheHole();
                }
                else if (m_isRocketInHand)
                {
                    LaunchRocket();
                }
                else if (m_timer >= m_timeBetweenTwoBullets&&PlayerMovementsF.instance.GetControlled() && m_isChangeGunCoolDown)
                {
                    m_isPressShoot = true;
                    Shoot();
                }
            }
            else if (Input.GetKeyDown(KeyCode.E))      //键盘e扔炸弹
            {
                FireInTheHole();
            }
            else if (Input.GetKeyUp(KeyCode.Space))    //松开停止攻击
            {
                StopAttack();
            }
            else if (Input.GetKeyDown(KeyCode.Q))     //键盘q发射火箭
            {
                LaunchRocket();   
            }
            else if (m_timer >= m_timeBetweenTwoBullets && m_isPressShoot&&m_isChangeGunCoolDown)
            {
                // With no key event this frame, firing continues if m_isPressShoot was left true
                // by a public caller outside the keyboard path.
                Shoot();
            }
        }
    }

    /// <summary>
    ///初始化两把枪的数据
    /// </summary>
    private void InitGunData()
    {
        // Copies slot 0's stats into the working fields. ChangeGun repeats the same copy after a
        // swap, so a stat added here must be added there too.
        m_gunData = PlayerState.playerState.GetRolesGun();      //获取角色的两把枪的数据
        m_currentGunID = m_gunData[0].Id;        //当前主枪的id
        m_currentBulletNum = m_gunData[0].Size;                //主枪的子弹数
        m_criticalHitRate = m_gunData[0].CRI;           //主枪的暴击率
        m_damage = m_gunData[0].Damage;                 //主枪的伤害
        m_criticalDamage = m_gunData[0].CRIDamageRate;  //主枪的暴击伤害率
        m_headShotDamage = m_gunData[0].CRIHeadRate;    //主枪的暴头伤害率 
        m_accurate = m_gunData[0].Precise;              //主枪的枪的精准率
        m_recoil =m_gunData[0].Force;                  //主枪的后坐力
        m_timeBetweenTwoBullets = m_gunData[0].Rate;    //主枪的枪的射速
        m_gunType=(GunType) m_gunData[0].Type;          //主枪的枪的类型
        m_timeToChangeMagazine = m_gunData[0].Speed;     //主枪的换弹夹所需时间

        // Shows only the model whose index equals the gun id; m_guns needs an entry for every id
        // that can appear.
        for (int i = 0; i < m_guns.Length; i++)        //找到主(玩家)
        {
            if (i == m_gunData[0].Id)
            {
                m_guns[m_gunData[0].Id].SetActive(true);
            }
            else
            {
                m_guns[i].SetActive(false);
            }
        }
        // Both slots start with a full magazine.
        m_firstGunCurrentBulletsNum = m_gunData[0].Size;   //第一把枪的子弹数
        m_secondGunCurrentBulletsNum = m_gunData[1].Size;  //第二把枪的子弹数
        FightUIManager.instance.ShowGun(m_gunData[0].Id, m_gunData[1].Id);    //显示枪械
    }

    /// <summary>
    ///初始化战机支援点
    /// </summary>
    private void InitAirSupportPoint()
    {
        // Collects children named p1, p2, … until the first missing name, so a gap ends the list:
        // with p1, p2 and p4 present, only two points are kept. The list order is the bomber's
        // path order.
        m_bomberRoot = GameObject.Find("BomberPosition");  //根节点
        ArrayList splineArray = new ArrayList();
        int j = 0;
        Transform spline = m_bomberRoot.transform.FindChild("p" + (j + 1));
        while (spline != null)
        {
            splineArray.Add(spline);      //每个路路点存入路点数组
            j++;
            spline = m_bomberRoot.transform.FindChild("p" + (j + 1));

        }
        m_bomberPoints = new Transform[splineArray.Count];
        for (int i = 0; i < splineArray.Count; i++)          //路点
        {
            m_bomberPoints[i] = splineArray[i] as Transform;
        }
    }

    void FixedUpdate()
    {
        CheckInfo();      //显示射中的对象血量等信息
        SetConcentrateTarget();   //集中攻击准星下的敌人
    }

    /// <summary>
    /// 显示射中的对象血量等信息
    /// </summary>
    private void CheckInfo()
    {
        // The ray starts at the screen centre, and FixedUpdate runs it every physics step. When
        // the ray hits nothing, the crosshair colour and info panel keep their last state. m_ray
        // and m_hit are shared fields, and every method here recasts them before reading.
        m_ray = m_camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));     //设置射击射线

        if (Physics.Raycast(m_ray, out m_hit, float.PositiveInfinity))        //射线检查是否射中目标
        {
            Transform hitRoot = m_hit.collider.transform.root;       //射击对象
            // enemy and EnemyRobot are matched on the root's tag, and unmanned planes on the
            // collider's own tag; in all three cases the info component is read from the root.
            if (hitRoot.CompareTag("enemy"))                         //目标标记为敌人
            {
                hitRoot.GetComponent<EnemyMovement>().StartShowHeadInfo();  //显示敌人信息
                FightUIManager.instance.SetCrossRed();                       //射中目标，ui的准星设置为红色
            }
            else if (hitRoot.CompareTag("EnemyRobot"))
            {
                hitRoot.GetComponent<EnemyRobotMovement>().StartShowHeadInfo();   //机器人显示信息
                FightUIManager.instance.SetCrossRed();                             //射中目标，ui的准星设置为红色
            }
            else if (m_hit.collider.CompareTag("EnemyUnmannedPlane"))
            {
                hitRoot.GetComponent<EnemyUnmannedPlaneMove>().StartShowHeadInfo();   //无人机显示信息
                FightUIManager.instance.SetCrossRed();                        
            }
            else
            {
                FightUIManager.instance.SetInfo(false);         //不显示敌人信息
                FightUIManager.instance.SetCrossWhite();        //未射中目标，ui的准星设置为白色
            }
        }
    }

    /// <summary>
    /// 炸弹自动扔
    /// </summary>
    private void AutoFireInTheHole()
    {
        // Counts only while a bomb is raised. At m_bombWaitTime it resets the timer and calls
        // FireInTheHole, which throws because the bomb is in hand.
        if (m_isBombInHand)
        {
            m_bombTimer += Time.deltaTime;
            if (m_bombTimer >= m_bombWaitTime)
            {
                m_bombTimer = 0;
                FireInTheHole();
            }
        }
    }

    /// <summary>
    /// 火箭自动发射
    /// </summary>
    private void AutoLaunchRocket()
    {
        // Counts only while a rocket is raised. At m_rocketWaitTime it resets the timer and calls
        // LaunchRocket, which fires because the rocket is in hand.
        if (m_isRocketInHand)
        {
            m_rocketTimer += Time.deltaTime;
            if (m_rocketTimer >= m_rocketWaitTime)
            {
                m_rocketTimer = 0;
                LaunchRocket();
            }
        }
    }

    /// <summary>
    /// 扔炸弹
    /// </summary>
    public void FireInTheHole()
    {
        // A two-step action: the first call raises a new bomb into the hand, and a second call
        // throws it. Both steps need control and at least one bomb, and neither runs while
        // m_isBombCoolDown is false.
        if (!PlayerMovementsF.instance.GetControlled())
        {
            return;
        }
        if (m_bombNum <= 0)
        {
            return;
        }
        if (m_isBombCoolDown && !m_isBombInHand)     //是否冷却，是否手持
        {  //这里是扔炸弹拿出手里
            BombInHandAudio.instance.Play();      //手持炸弹音效播放
            m_guns[m_gunData[0].Id].SetActive(false);         //把枪隐藏并且显示炸弹 
            PlayerMovementsF.instance.PickBomb();
            m_isBombInHand = true;
            // The bomb is parented to the hand point so it follows the player while held.
            m_bombCreate =(GameObject) Instantiate(bombPrefab);  //生成炸弹
            m_bombCreate.GetComponent<BombSelf>().m_isByPlayer = true;
            m_bombCreate.transform.position = m_bombCreatePos.transform.position;
            m_bombCreate.transform.parent = m_bombCreatePos.transform;
        }
        else if(m_isBombCoolDown&&m_isBombInHand)
        {
            BombInHandAudio.instance.Stop();        //手持炸弹停止播放
            // Unparented first, so the bomb moves in world space from where it is.
            m_bombCreate.transform.parent = null;
            m_isBombCoolDown = false;
            m_isBombInHand = false;
            m_bombCreate.GetComponent<BombSelf>().startPos = m_bombCreatePos.position;   //炸弹起始位置设置
            m_ray = m_camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
            // endPos is set only when the centre ray hits a collider; otherwise this method leaves
            // the bomb's endPos unchanged.
            if (Physics.Raycast(m_ray, out m_hit, float.PositiveInfinity))
            {
                m_bombCreate.GetComponent<BombSelf>().endPos = m_hit.point;
            }

            m_bombCreate.GetComponent<BombSelf>().startMove();
            PlayerMovementsF.instance.ThrowBomb();
            m_guns[m_gunData[0].Id].SetActive(true);         //还原枪
            // Squat puts the throw animation away half a second later.
            StartCoroutine(Squat());
            // The count falls only on the throw, so a bomb cancelled with TakeBackBomb is not
            // spent.
            m_bombNum--;
            UIBomb.instance.SetBombNum(m_bombNum);
            m_useBombNum++;
            FightUIManager.instance.SetStarNum((int)StarRequirment.bomb, m_useBombNum);   //使用炸弹数量
        }
    }

    /// <summary>
    /// Waits half a second, then tells movement to put away the current animation.
    /// </summary>
    IEnumerator Squat()
    {
        yield return new WaitForSeconds(0.5f);
        PlayerMovementsF.instance.HideAnim();
    }
    /// <summary>
    /// 发射火箭
    /// </summary>
    public void LaunchRocket()
    {
        // Follows the same two-step pattern as the bomb: the first call raises the launcher and
        // aims, and the second fires. In the guide stage any attempt with control and rockets left
        // sets m_isLaunchRocket, and the sniper scope closes on either step.
        if (!PlayerMovementsF.instance.GetControlled())
        {
            return;
        }
        if (m_rocketNum <= 0)
        {
            return;
        }
        if (SceneManager.Instance.m_isGuide)
        {
            m_isLaunchRocket = true;
        }
        FightUIManager.instance.SetSniperScope(false);   //狙击镜关闭
        if (m_isRocketCoolDown&&!m_isRocketInHand)
        {
            m_rocketMagazine.SetActive(true);   //火箭弹弹夹显示
            m_guns[m_gunData[0].Id].SetActive(false);         //把枪隐藏并且显示火箭弹 
            m_isStandUp = true;                            //进入准备射击状态
            PlayerMovementsF.instance.HoldRocket();         //播放抱火箭弹动作  
            // The player's NavMeshAgent is switched off. The player turns to the camera's heading,
            // and the camera is parented to the player only when the centre ray hits something.
            gameObject.GetComponent<NavMeshAgent>().enabled = false;      //设置导航代理为false防止站起来枪被遮挡
            m_ray = m_camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
            if (Physics.Raycast(m_ray, out m_hit, float.PositiveInfinity))
            {
                this.transform.eulerAngles = m_camera.transform.eulerAngles;   //主角的欧拉角度跟随摄像机变化
                m_camera.transform.parent = this.transform;
            }
            // Roll is zeroed so the camera stays level after reparenting.
            m_camera.transform.localEulerAngles = new Vector3(m_camera.transform.localEulerAngles.x, m_camera.transform.localEulerAngles.y, 0f);
            FightUIManager.instance.SetMainCameraView();
            m_isRocketInHand = true;         //手持火箭弹
        }
        else if(m_isRocketCoolDown&&m_isRocketInHand)
        {
            m_isRocketCoolDown = false;
            m_isRocketInHand = false;
            m_ray = m_camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
            // A rocket is spawned only when the centre ray hits something, aimed at the hit point.
            // The count still falls and the launcher is still put away when it does not.
            if (Physics.Raycast(m_ray, out m_hit, float.PositiveInfinity))
            {
                GameObject rocket =(GameObject) Instantiate(m_rocketPrefab);   //点击射出火箭弹
                rocket.GetComponent<PlayerRocket>().m_isByPlayer = true;
                rocket.transform.position = m_rocketCreatePos.transform.position;
                rocket.transform.LookAt(m_hit.point);
                rocket.GetComponent<PlayerRocket>().Move();
            }
            PlayerMovementsF.instance.LaunchRocket();           //播放射击火箭弹动作  
            m_rocketMagazine.SetActive(false);                //火箭弹消失
            m_guns[m_gunData[0].Id].SetActive(true);         //把枪显示
            PlayerMovementsF.instance.HideAnim();
            m_rocketNum--;                     //剩余火箭弹数量-1
            // UIRocket.instance is checked for null here, unlike the other UI singletons this
            // class calls.
            if(UIRocket.instance!=null)
            {
                UIRocket.instance.SetRocketNum(m_rocketNum);           //显示火箭弹数量
            }
            m_useRocketNum++;
            FightUIManager.instance.SetStarNum((int)StarRequirment.rocket, m_useRocketNum);   //使用火箭弹数量
        }
    }

    /// <summary>
    /// Raw seconds since the last shot; compared with GetTimeBetweenTwoBullets, it shows whether
    /// the next shot is ready.
    /// </summary>
    public float GetShootTimer()
    {
        return m_timer;
    }

    public float GetTimeBetweenTwoBullets()
    {
        return m_timeBetweenTwoBullets;
    }

    /// <summary>
    /// 射击
    /// </summary>
    public void Shoot()
    {
        // Returns at once with no control, during sniper recovery, or during a reload. An empty
        // magazine starts a reload instead of firing. If the player is not yet standing, the call
        // only aims (last branch); after that, each call fires one hit-scan round.
        if (!gameObject.GetComponent<PlayerMovementsF>().GetControlled())
        {
            return;
        }
        if (m_isRecoverShake)
        {
            return;
        }
        if (m_isInChangeMagazine)
        {
            return;
        }
        if (m_currentBulletNum <= 0)       //子弹数量为0
        {
            if (!m_isInChangeMagazine)     //如果不处于换弹状态就换弹
            {
                StartCoroutine(ChangeMagazine());
            }
        }
        else if (m_isStandUp&&!m_isInChangeMagazine)        //子弹数量不为0，角色站起来，且不处于换弹状态
        {
            // Firing step: flash, casing UI and the shot sound for the gun type. Submachine guns
            // pick among three sounds by id.
            m_gunFire[m_currentGunID].SetActive(true);    //枪口火花显示      
            FightUIManager.instance.ShowCartridgeCase();      //弹壳掉落ui显示
            switch (m_gunType)       //枪械开枪，播放音效则统一暂停放，播放开枪银笑
            {
                case GunType.rifle:
                    PlayerShootAudio.instance.Play((int)PlayerSoundState.RifleShiting);
                    break;
                case GunType.submachineGun:
                    if (m_currentGunID == 9||m_currentGunID==18)
                    {
                        PlayerShootAudio.instance.Play((int)PlayerSoundState.MagnumSchiting);
                    }
                    else if (m_currentGunID == 1 || m_currentGunID == 13)
                    {
                        PlayerShootAudio.instance.Play((int)PlayerSoundState.BurstSchiting);
                    }
                    else
                    {
                        PlayerShootAudio.instance.Play((int)PlayerSoundState.SubmachineGunSchiting);
                    }
                    break;
                case GunType.sniperRifle:
                    PlayerShootAudio.instance.Play((int)PlayerSoundState.SniperSchiting);
                    break;
                case GunType.shotGun:
                    PlayerShootAudio.instance.Play((int)PlayerSoundState.ShotGunSchiting);
                    break;
                default:
                    break;
            }
            // The rate timer restarts before the ray, so the next shot waits a full interval.
            m_timer = 0;
            PlayerMovementsF.instance.ShootAnim();         //射击动画
            // The ray's screen point is offset in pixels by GetRecoil before the ray is cast.
            m_ray = m_camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f) + GetRecoil());   //射出射线
            if (Physics.Raycast(m_ray, out m_hit, float.PositiveInfinity))                  //枪线与炮口的线
            {
                ShowGunFireLine(m_hit.point);
                // Damage is m_damage, times 1 + m_criticalDamage on a crit roll, times 1 +
                // m_headShotDamage on a head-tagged collider, plus jitter. For example, damage 10,
                // crit 0.5 and head 1.0 give 30 plus jitter. TakeDamage gets that value; the popup
                // is divided by 1 + armor afterwards, only if the enemy still lives.
                if (m_hit.collider.transform.root.CompareTag("enemy"))                      //敌人
                {
                    float _damage;
                    // Random.value lies in [0, 1], so a rate of 1 crits on every shot.
                    if (UnityEngine.Random.value <= m_criticalHitRate)      //暴击
                    {
                        _damage = m_damage * (1 + m_criticalDamage);
                        if (m_hit.collider.tag == "head")                   //暴头
                        {
                            // Random.Range with int arguments excludes the upper bound, so the
                            // jitter is a whole number from -4 to 3.
                            _damage = _damage * (1 + m_headShotDamage)+UnityEngine.Random.Range(-4,4);
                            m_hit.collider.transform.root.GetComponent<EnemyHealth>().TakeDamage(_damage, m_ray.direction, m_hit.collider.rigidbody, m_hit.point, true,m_gunType);
                            if (!m_hit.collider.transform.root.GetComponent<EnemyHealth>().m_isDead)
                            {
                                EnemyHealth enemyHealth = m_hit.collider.transform.root.GetComponent<EnemyHealth>();
                                float armor = enemyHealth.GetEnemyArmor();
                                // With armor 0.5, a hit of 30 shows as 20.
                                _damage /= (1 + armor);
                                Vector3 damageNumPos = m_hit.point;
                                damageNumPos = m_camera.WorldToScreenPoint(damageNumPos);
                                damageNumPos=m_uicamera.ScreenToWorldPoint(damageNumPos);
                                damageNumPos.z = 0;
                                FightUIManager.instance.ShowDamagerNum((int)_damage,true,damageNumPos);
                            }
                        }
                        else
                        {
                            _damage += UnityEngine.Random.Range(-4, 4);
                            m_hit.collider.transform.root.GetComponent<EnemyHealth>().TakeDamage(_damage, m_ray.direction, m_hit.collider.rigidbody,m_hit.point,false,m_gunType);
                            if (!m_hit.collider.transform.root.GetComponent<EnemyHealth>().m_isDead)
                            {
                                EnemyHealth enemyHealth = m_hit.collider.transform.root.GetComponent<EnemyHealth>();
                                float armor = enemyHealth.GetEnemyArmor();
                                _damage /= (1 + armor);
                                Vector3 damageNumPos = m_hit.point;
                                damageNumPos = m_camera.WorldToScreenPoint(damageNumPos);
                                damageNumPos=m_uicamera.ScreenToWorldPoint(damageNumPos);
                                damageNumPos.z = 0;
                                FightUIManager.instance.ShowDamagerNum((int)_damage, true, damageNumPos);
                            }
                        }

                    }
                    else                                                     //非暴击
                    {
                        _damage = m_damage;
                        if (m_hit.collider.tag == "head")                    //爆头
                        {
                            _damage = _damage * (1 + m_headShotDamage) + UnityEngine.Random.Range(-4, 4);
                            m_hit.collider.transform.root.GetComponent<EnemyHealth>().TakeDamage(_damage, m_ray.direction, m_hit.collider.rigidbody, m_hit.point, true, m_gunType);
                            if (!m_hit.collider.transform.root.GetComponent<EnemyHealth>().m_isDead)
                            {
                                EnemyHealth enemyHealth = m_hit.collider.transform.root.GetComponent<EnemyHealth>();
                                float armor = enemyHealth.GetEnemyArmor();
                                _damage /= (1 + armor);
                                Vector3 damageNumPos = m_hit.point;
                                damageNumPos = m_camera.WorldToScreenPoint(damageNumPos);
                                damageNumPos=m_uicamera.ScreenToWorldPoint(damageNumPos);
                                damageNumPos.z = 0;
                                FightUIManager.instance.ShowDamagerNum((int)_damage, false, damageNumPos);
                            }
                        }
                        else
                        {
                            _damage += UnityEngine.Random.Range(-4, 4);
                            m_hit.collider.transform.root.GetComponent<EnemyHealth>().TakeDamage(_damage, m_ray.direction, m_hit.collider.rigidbody, m_hit.point, false, m_gunType);
                            if (!m_hit.collider.transform.root.GetComponent<EnemyHealth>().m_isDead)
                            {
                                EnemyHealth enemyHealth = m_hit.collider.transform.root.GetComponent<EnemyHealth>();
                                float armor = enemyHealth.GetEnemyArmor();
                                _damage /= (1 + armor);
                                Vector3 damageNumPos = m_hit.point;
                                damageNumPos = m_camera.WorldToScreenPoint(damageNumPos);
                                damageNumPos=m_uicamera.ScreenToWorldPoint(damageNumPos);
                                damageNumPos.z = 0;
                                FightUIManager.instance.ShowDamagerNum((int)_damage, false, damageNumPos);
                            }
                        }
                    }
                    // A random blood effect from the array is placed at the hit point on every
                    // enemy hit, whether the enemy lives or not.
                    GameObject go=Instantiate(m_beingShotBloodPrefab[UnityEngine.Random.Range(0, m_beingShotBloodPrefab.Length)]) as GameObject;  //生成飙血
                    go.transform.position = m_hit.point;
                }
                else if (m_hit.collider.transform.root.CompareTag("EnemyRobot"))            //机器人
                {
                    // On a crit, jitter is added before the head multiplier; on a normal hit,
                    // jitter applies only to head shots. For a living robot, _damage is divided by
                    // 1 + armor before both the popup and the TakeDamage call below.
                    float _damage;
                    if (UnityEngine.Random.value <= m_criticalHitRate)    //暴击
                    {
                        _damage = m_damage * (1 + m_criticalDamage) + UnityEngine.Random.Range(-4, 4);
                        if (m_hit.collider.tag == "head")                 //暴头
                        {
                            _damage *= (1 + m_headShotDamage);
                        }
                        EnemyRobotHealth enemyRobotHealth=m_hit.collider.transform.root.GetComponent<EnemyRobotHealth>();
                        if (!enemyRobotHealth.GetIsDead())
                        {
                            float armor = enemyRobotHealth.GetArmor();
                            _damage /= (1+armor);
                            Vector3 damageNumPos = m_hit.point;
                            damageNumPos = m_camera.WorldToScreenPoint(damageNumPos);
                            damageNumPos=m_uicamera.ScreenToWorldPoint(damageNumPos);
                            damageNumPos.z = 0;
                            FightUIManager.instance.ShowDamagerNum((int)_damage, true, damageNumPos);
                        }
                    }
                    else                                                   //非暴击
                    {
                        _damage = m_damage;
                        if (m_hit.collider.tag == "head")                  //爆头
                        {
                            _damage = _damage * (1 + m_headShotDamage) + UnityEngine.Random.Range(-4, 4);
                        }
                        EnemyRobotHealth enemyRobotHealth = m_hit.collider.transform.root.GetComponent<EnemyRobotHealth>();
                        if (!enemyRobotHealth.GetIsDead())
                        {
                            float armor = enemyRobotHealth.GetArmor();
                            _damage /= (1 + armor);
                            Vector3 damageNumPos = m_hit.point;
                            damageNumPos = m_camera.WorldToScreenPoint(damageNumPos);
                            damageNumPos=m_uicamera.ScreenToWorldPoint(damageNumPos);
                            damageNumPos.z = 0;
                            FightUIManager.instance.ShowDamagerNum((int)_damage, false, damageNumPos);
                        }
                    }
                    m_hit.collider.transform.root.GetComponent<EnemyRobotHealth>().TakeDamage(_damage,true);
                    GameObject go = Instantiate(m_shotMetalParticle) as GameObject;  //生成金属撞击粒子
                    go.transform.position = m_hit.point;
                }
                else if (m_hit.collider.CompareTag("FuelTank"))                     //击打油桶
                {
                    // Fuel tanks take crit-adjusted damage with no jitter, headshot or armor. A
                    // root tagged EnemyBoss, matched next, gets no damage and no effect.
                    float _damage;
                    if (UnityEngine.Random.value <= m_criticalHitRate)            //暴击
                    {
                        _damage = m_damage * (1 + m_criticalDamage);
                    }
                    else                                                         //非暴击
                    {
                        _damage = m_damage;
                    }
                    m_hit.collider.GetComponent<FuelTank>().TakeDamage(_damage);
                }
                else if (m_hit.collider.transform.root.CompareTag("EnemyBoss"))   //BOSS不受到伤害
                {
                }
                else if (m_hit.collider.transform.root.CompareTag("EnemyUnmannedPlane"))//无人机
                {
                    // Unmanned planes always get jitter and never a head multiplier. For a living
                    // plane, armor division happens before TakeDamage, as with robots.
                    float _damage;
                    if (UnityEngine.Random.value <= m_criticalHitRate)    //暴击
                    {
                        _damage = m_damage * (1 + m_criticalDamage) + UnityEngine.Random.Range(-4, 4);
                        EnemyUnmannedPlaneHealth enemyUnmannedPlaneHealth = m_hit.collider.transform.root.GetComponent<EnemyUnmannedPlaneHealth>();
                        if (!enemyUnmannedPlaneHealth.GetIsDead())
                        {
                            float armor = enemyUnmannedPlaneHealth.GetArmor();
                            _damage /= (1 + armor);
                            Vector3 damageNumPos = m_hit.point;
                            damageNumPos = m_camera.WorldToScreenPoint(damageNumPos);
                            damageNumPos = m_uicamera.ScreenToWorldPoint(damageNumPos);
                            damageNumPos.z = 0;
                            FightUIManager.instance.ShowDamagerNum((int)_damage, true, damageNumPos);
                        }
                    }
                    else                                                   //非暴击
                    {
                        _damage = m_damage+UnityEngine.Random.Range(-4, 4);
                        EnemyUnmannedPlaneHealth enemyUnmannedPlaneHealth = m_hit.collider.transform.root.GetComponent<EnemyUnmannedPlaneHealth>();
                        if (!enemyUnmannedPlaneHealth.GetIsDead())
                        {
                            float armor = enemyUnmannedPlaneHealth.GetArmor();
                            _damage /= (1 + armor);
                            Vector3 damageNumPos = m_hit.point;
                            damageNumPos = m_camera.WorldToScreenPoint(damageNumPos);
                            damageNumPos=m_uicamera.ScreenToWorldPoint(damageNumPos);
                            damageNumPos.z = 0;
                            FightUIManager.instance.ShowDamagerNum((int)_damage, false, damageNumPos);
                        }
                    }
                    m_hit.collider.transform.root.GetComponent<EnemyUnmannedPlaneHealth>().TakeDamage(_damage,m_ray.direction,m_hit.point,true);
                    GameObject go = Instantiate(m_shotMetalParticle) as GameObject;  //生成金属撞击粒子
                    go.transform.position = m_hit.point;
                }
                else if (m_hit.collider.transform.CompareTag("Shelter"))            //掩体
                {
                    // A shelter always gets the spark effect, but damage only when the collider
                    // carries ShelterHealth.
                    float _damage;
                    if (UnityEngine.Random.value <= m_criticalHitRate)            //暴击
                    {
                        _damage = m_damage * (1 + m_criticalDamage);
                    }
                    else                                                         //非暴击
                    {
                        _damage = m_damage;
                    }
                    GameObject go = Instantiate(m_shotShelterParticle) as GameObject;  //生成掩体被击中的火花特效
                    go.transform.position = m_hit.point;
                    if (m_hit.collider.GetComponent<ShelterHealth>() != null)
                    {
                        m_hit.collider.GetComponent<ShelterHealth>().TakeDamage(_damage, m_ray.direction, m_hit.point);
                    }

                }
                else if (m_hit.collider.transform.CompareTag("Metal"))            //金属撞击
                {
                    // Metal takes no damage, only particles and a sound if a MetalSound is
                    // present.
                    GameObject go = Instantiate(m_shotMetalParticle) as GameObject;  //生成金属撞击粒子
                    go.transform.position = m_hit.point;
                    if (m_hit.collider.transform.GetComponent<MetalSound>() != null)   //播放音效
                    {
                        m_hit.collider.transform.GetComponent<MetalSound>().Play();
                    }
                }
                else
                {
                    // Any hit that matches none of the tags above gets the ground effect.
                    GameObject go = Instantiate(m_hitGroundPrefab) as GameObject;  //生成地面粒子
                    go.transform.position = m_hit.point;
                }
            }
            // One round is spent per fired shot, hit or miss.
            m_currentBulletNum--;
            // Sniper shots start the camera recovery, which blocks Shoot until Update ends it and
            // then reloads if empty. Other guns kick (on Android only) and reload at once when
            // empty.
            if (m_gunType == GunType.sniperRifle)    //狙击枪镜头方式不同
            {
                SniperShake();
            }
            else
            {
                GunShake();     //当前枪械后坐力
                if (m_currentBulletNum <= 0)   //弹夹用尽
                {
                    StartCoroutine(ChangeMagazine());     //换弹
                }
            }
            // The casing sound follows half a second after the shot.
            StartCoroutine(DropBulletsAudioPlay());
            FightUIManager.instance.ShowBulletNum(m_currentBulletNum, m_gunData[0].Size);   //显示当前子弹
        }
        else     //准备射击
        {
            if (!m_isInChangeMagazine)        //不在换弹匣中
            {
                PlayerMovementsF.instance.AimAnim();           //当前站立动画
                if (m_gunType == GunType.sniperRifle)
                {
                    FightUIManager.instance.SetSniperScope(true);      //设置狙击枪镜有效
                }
                m_isStandUp = true;                            //进入准备射击状态
                // Aiming presets the timer so the first shot comes 0.2 s after this call: a 0.5 s
                // interval gives 0.3. Shorter intervals clamp to 0, so a 0.1 s gun still waits 0.1
                // s.
                m_timer = m_timeBetweenTwoBullets - 0.2f;                  //防止射击不出去，故deltaTime增加0.2s
                if (m_timer <= 0)
                {
                    m_timer = 0;
                }
                // As in LaunchRocket, the player's NavMeshAgent is switched off. The player turns
                // to the camera's heading, and the camera is parented to it only when the ray
                // hits.
                gameObject.GetComponent<NavMeshAgent>().enabled = false;      //设置导航代理为false防止站起来枪被遮挡
                m_ray = m_camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
                if (Physics.Raycast(m_ray, out m_hit, float.PositiveInfinity))
                {
                    this.transform.eulerAngles = m_camera.transform.eulerAngles;   //主角的欧拉角度跟随摄像机变化
                    m_camera.transform.parent = this.transform;
                }
                m_camera.transform.localEulerAngles = new Vector3(m_camera.transform.localEulerAngles.x, m_camera.transform.localEulerAngles.y, 0f);
                FightUIManager.instance.SetMainCameraView();
            }
        }
    }

    /// <summary>
    /// Started once per shot, so rapid fire stacks several pending casing sounds.
    /// </summary>
    private IEnumerator DropBulletsAudioPlay()
    {
        yield return new WaitForSeconds(0.5f);
        DropBulletsShellAudio.instance.Play();    //掉落的弹壳音效
    }

    /// <summary>
    /// 显示枪械指示线
    /// </summary>
    /// <param name="pos"></param>
    private void ShowGunLine(Vector3 pos)
    {
        // Clones the line template and draws it from the equipped gun's muzzle to pos; it also
        // activates the template object m_gunLine itself.
        GameObject gameObj = Instantiate(m_gunLine) as GameObject;
        m_gunLine.SetActive(true);
        LineRenderer line = gameObj.GetComponent<LineRenderer>();
        line.SetPosition(0, m_gunFire[m_currentGunID].transform.position);       //0位置是枪的发射点
        line.SetPosition(1, pos);                                                //1位置是射击目标位置
    }

    /// <summary>
    /// Draws a tracer about m_gunFireLength world units long along the muzzle-to-hit direction,
    /// swapping position on each call. For a hit 50 units away and length 5, the scale is 0.1. The
    /// first shot draws the last 5 units before the hit; the next draws from 3.5 to 10 units out
    /// from the muzzle.
    /// </summary>
    private void ShowGunFireLine(Vector3 position)
    {
        GameObject gameObj = Instantiate(m_gunFireLine) as GameObject;
        LineRenderer line = gameObj.GetComponent<LineRenderer>();
        Vector3 srcPos = m_gunFire[m_currentGunID].transform.position;    //枪口火光位置
        Vector3 dirction = position - srcPos;                           //射击方向
        float distance = dirction.magnitude;                            //实际距离
        float gunFireScale = m_gunFireLength / distance;                    //比例系统
        if (m_isGunFireChange)
        {
            m_isGunFireChange = false;
            line.SetPosition(0, m_gunFire[m_currentGunID].transform.position+dirction * 0.7f * gunFireScale);      
            line.SetPosition(1, m_gunFire[m_currentGunID].transform.position + dirction * 2f * gunFireScale);
        }
        else
        {
            m_isGunFireChange = true;
            line.SetPosition(0, position - dirction * gunFireScale);
            line.SetPosition(1, position);
        }
    }

    /// <summary>
    /// 狙击枪抖动
    /// </summary>
    private void SniperShake()
    {
        // Only records the angle and raises the flag; the camera motion itself happens in Update.
        m_tempCameraEulerAngle = m_camera.transform.eulerAngles;
        m_isRecoverShake = true;
    }

    /// <summary>
    /// 枪械后坐力抬枪
    /// </summary>
    private void GunShake()
    {
        // Android only: it adds a negative pitch step to the player's transform and records the
        // kick. With base 0.2, extra 0 and max 0.8, a stored 0.7 becomes 0.8 with a step of -0.1,
        // and 0.3 becomes 0.5 with a step of -0.2.
        if (Application.platform == RuntimePlatform.Android)   //安卓
        {
            float lastShake = m_currentNormalGunBounce;
            float currentShake = -m_normalGunBouce;
            if (m_currentNormalGunBounce + m_normalGunBouce + m_normalGunCurrentAddBounce >= m_maxNormalGunBonce)   //不超过最大后坐力抬头
            {
                m_currentNormalGunBounce = m_maxNormalGunBonce;
                currentShake = -(m_currentNormalGunBounce - lastShake);
            }
            else
            {
                m_currentNormalGunBounce += (m_normalGunBouce + m_normalGunCurrentAddBounce);  
                currentShake = -m_normalGunBouce - m_normalGunCurrentAddBounce;
                
            }
            transform.eulerAngles = transform.eulerAngles + new Vector3(currentShake, 0, 0);
            // The recovery speed is twice the stored kick, so recovery at that constant speed
            // takes about 0.5 s unless another shot resets it.
            m_normalGunRecoverSpeed = m_currentNormalGunBounce * 2;
            m_isGunRecoverShake = true;
            // The extra kick grows only while the trigger is held, by 0.02 per shot up to the cap.
            if (m_isPressShoot)
            {
                m_normalGunCurrentAddBounce += 0.02f;
                if (m_normalGunCurrentAddBounce >= m_normalGunMaxAddBounce)
                {
                    m_normalGunCurrentAddBounce = m_normalGunMaxAddBounce;
                }
            }
        }
    }

    /// <summary>
    /// 获取枪口抬起幅度根据时间系数改变
    /// </summary>
    /// <returns></returns>
    private Vector3 GetRecoil()
    {
        // The spread half-width in screen pixels is the press ratio times m_recoil plus
        // m_accurate. Held 0.5 s of a 1 s maximum with recoil 20 and precision 5 gives 15, and
        // each axis is drawn from [-15, 15]. m_timeReachGunMaxOffset must be above zero.
        float angle = ((m_timeGunPress/m_timeReachGunMaxOffset) * m_recoil+m_accurate);
        return new Vector3(UnityEngine.Random.Range(-angle, angle), UnityEngine.Random.Range(-angle, angle), 0);    
    }

    /// <summary>
    /// 换弹夹
    /// </summary>
    /// <returns></returns>
    public IEnumerator ChangeMagazine()
    {
        // Returns without reloading when there is no control, a reload is already running, a gun
        // change is cooling down, or the magazine is full. Otherwise it clears kick state and
        // starts the animation, the sound and the countdown UI.
        if (!PlayerMovementsF.instance.GetControlled())
        {
            yield break;
        }
        if(m_isInChangeMagazine)
        {
            yield break;
        }
        if(!m_isChangeGunCoolDown)
        {
            yield break;
        }
        if (m_currentBulletNum == m_gunData[0].Size)
        {
            yield break;
        }            
        m_normalGunCurrentAddBounce = 0;
        // The stored kick is added back to the camera's pitch before it is zeroed.
        m_camera.transform.eulerAngles = m_camera.transform.eulerAngles + new Vector3(m_currentNormalGunBounce, 0, 0);  //还原
        m_currentNormalGunBounce = 0;
        m_isGunRecoverShake = false;
        // The looping shot sound is stopped for every gun type except sniper and shotgun.
        if (m_gunType != GunType.sniperRifle && m_gunType != GunType.shotGun)
        {
            PlayerShootAudio.instance.Stop();
        }
        m_gunFire[m_currentGunID].SetActive(false);
        ChangeMagazineAudioManager.instance.Play();
        m_isInChangeMagazine = true;
        PlayerMovementsF.instance.ChangeMagazine();     //换弹匣动画
        UICountDown.instance.StartCountDown();
        // m_isInChangeMagazine blocks Shoot and ChangeGun during this wait, so m_gunData[0] is
        // still the same gun when the refill below reads its Size.
        yield return new WaitForSeconds(m_timeToChangeMagazine);    //等待换弹夹所需时间
                m_isInChangeMagazine = false;
                m_currentBulletNum = m_gunData[0].Size;          //重新设置枪械的子弹数。换弹夹时
                FightUIManager.instance.ShowBulletNum(m_currentBulletNum, m_gunData[0].Size);   //更新ui的子弹数 
                // If the player started moving during the reload, the animation is left to
                // movement.
                if (!PlayerMovementsF.instance.m_isMove)              //可能会出现停止了换弹夹之间就移动了
                {
                    PlayerMovementsF.instance.HideAnim();
                }
    }

    /// <summary>
    /// Seconds ChangeMagazine waits for the equipped gun.
    /// </summary>
    public float GetChangeMagazineTime()
    {
        return m_timeToChangeMagazine;
    }
    
    /// <summary>
    /// 把准备投出去的炸弹退回（用在取消扔炸弹时）
    /// </summary>
    public void TakeBackBomb()
    {
        // Cancels a raised bomb without spending it. m_isBombCoolDown goes false, so holding the
        // button does not raise another at once, and the held bomb, if any, is destroyed through
        // BombSelf.Destruction.
        m_guns[m_gunData[0].Id].SetActive(true);          //把枪显示
        m_isBombInHand = false;                //是否炸弹手持修改为false
        m_isBombCoolDown = false;              //防止重复长按
        if (m_bombCreate!=null)
        m_bombCreate.GetComponent<BombSelf>().Destruction();    //取消扔炸弹，删除生成炸弹
    }

    /// <summary>
    /// Cancels a raised rocket without spending it. No rocket object exists while it is held, only
    /// the magazine model, so hiding the model and clearing the flags is enough.
    /// </summary>
    public void TakeBackRocket()
    {
        m_guns[m_gunData[0].Id].SetActive(true);          //把枪显示
        m_rocketMagazine.SetActive(false);             //火箭弹消失
        m_isRocketInHand = false;                //是否火箭手持修改为false
        m_isRocketCoolDown = false;              //防止重复长按
    }

    public void ResetGunPressTime()
    {
        // Shrinks the spread in GetRecoil back to m_accurate for the next burst.
        m_timeGunPress = 0;
    }

    /// <summary>
    /// 集中射击
    /// </summary>
    public void Concentrate()
    {
        // Starts a timed focus order when allowed and uses remain; every object tagged mercenary
        // must carry MercenaryMove. With 5 uses, the UI shows 4 after the first.
        if (m_isConcentrateCoolDown&&m_concentrateNum>0)
        {
            m_isConcentrate = true;
            GameObject[] mercenarys = GameObject.FindGameObjectsWithTag("mercenary");    //雇佣兵
            for (int i = 0; i < mercenarys.Length;i++)
            {
                mercenarys[i].GetComponent<MercenaryMove>().ConcentrateStart();
            }
            m_timerConcentrate = 0;
            m_isConcentrateCoolDown = false;
            m_concentrateNum--;
            UIConcentrate.instance.SetConcentrateNum(m_concentrateNum.ToString());
            
        }
    }

    /// <summary>
    /// 集中射击倒计时
    /// </summary>
    private void ConcentrateCountDown()
    {
        // After m_concentrateTime seconds (5 by default), it tells every mercenary to stop
        // focusing; m_isConcentrateCoolDown is not reset here.
        if (m_isConcentrate)
        {
            m_timerConcentrate += Time.deltaTime;
            if (m_timerConcentrate >= m_concentrateTime)
            {
                m_isConcentrate = false;
                GameObject[] mercenarys = GameObject.FindGameObjectsWithTag("mercenary");     //雇佣兵
                for (int i = 0; i < mercenarys.Length; i++)
                {
                    mercenarys[i].GetComponent<MercenaryMove>().ConcentrateStop();
                }
            }
        }
    }

    /// <summary>
    /// 设置集中目标
    /// </summary>
    private void SetConcentrateTarget()
    {
        // Every physics step while focus is on, an enemy root under the crosshair becomes the
        // target of all mercenaries; other hits leave the targets as they were.
        if (m_isConcentrate)
        {
            m_ray = m_camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
            if (Physics.Raycast(m_ray, out m_hit, float.PositiveInfinity))
            {
                if (m_hit.collider.transform.root.CompareTag("enemy"))                      //敌人
                {
                    GameObject[] mercenarys = GameObject.FindGameObjectsWithTag("mercenary");     //雇佣兵
                    for (int i = 0; i < mercenarys.Length; i++)
                    {
                        mercenarys[i].GetComponent<MercenaryMove>().m_target = m_hit.collider.transform.root.gameObject;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 切换枪械
    /// </summary>
    public void ChangeGun()
    {
        // Blocked with no control, during a reload, with a bomb or rocket raised, or during the
        // cooldown. It swaps the slots, stores the outgoing gun's ammo and restores the incoming
        // one's. For example, with the first gun at 12 rounds and the second stored at 8, the
        // change gives 8; changing back restores 12.
        if (!PlayerMovementsF.instance.GetControlled())
        {
            return;
        }
        if (m_isInChangeMagazine || m_isBombInHand || m_isRocketInHand)          //换弹夹状态，持有炸弹，持有火箭弹不可切换
        {
            return;
        }
        if(!m_isChangeGunCoolDown)  //枪械在冷却状态
        {
            return;
        }
                // The cooldown flag goes false, blocking fire, reloads and further changes until
                // it is reset outside this method.
                m_isChangeGunCoolDown = false;
                UIChangeGunCountDown.instance.StartCountDown();
                GunData tempData = m_gunData[0];
                m_gunData[0] = m_gunData[1];
                m_gunData[1] = tempData;
                if (m_isFirstGun)     //切换枪械时保存上一把枪还有多少子弹、
                {
                    m_firstGunCurrentBulletsNum = m_currentBulletNum;         //第一把枪上一发子弹
                    m_currentBulletNum = m_secondGunCurrentBulletsNum;       //同时切换到另一把枪上一发子弹
                    m_isFirstGun = false;
                }
                else
                {
                    m_secondGunCurrentBulletsNum = m_currentBulletNum;       //第二把枪上一发子弹
                    m_currentBulletNum = m_firstGunCurrentBulletsNum;        //同时切换到另一把枪上一发子弹
                    m_isFirstGun = true;
                }
                FightUIManager.instance.ShowBulletNum(m_currentBulletNum, m_gunData[0].Size);
                // This stat copy mirrors InitGunData and must stay in step with it.
                m_currentGunID = m_gunData[0].Id;        //第一把枪的id
                m_criticalHitRate = m_gunData[0].CRI;           //暴击率
                m_damage = m_gunData[0].Damage;                 //伤害
                m_criticalDamage = m_gunData[0].CRIDamageRate;  //暴击伤害
                m_timeBetweenTwoBullets = m_gunData[0].Rate;    //射速
                m_headShotDamage = m_gunData[0].CRIHeadRate;    //暴头伤害率 
                m_accurate = m_gunData[0].Precise;              //精准率
                m_recoil = m_gunData[0].Force;                  //后坐力
                m_gunType = (GunType)m_gunData[0].Type;         //枪械的类型
                m_timeToChangeMagazine = m_gunData[0].Speed;
                // The scope UI shows only when switching to a sniper rifle while already standing.
                if (m_gunType == GunType.sniperRifle && m_isStandUp)
                {
                    FightUIManager.instance.SetSniperScope(true);        //显示狙击枪的部分ui
                }
                else
                {
                    FightUIManager.instance.SetSniperScope(false);
                }
                // Only the new gun's model stays active, picked by id as in InitGunData.
                for (int i = 0; i < m_guns.Length; i++)        //找到主(玩家)
                {
                    if (i == m_gunData[0].Id)
                    {
                        m_guns[m_gunData[0].Id].SetActive(true);
                    }
                    else
                    {
                        m_guns[i].SetActive(false);
                    }
                }
                FightUIManager.instance.ShowGun(m_gunData[0].Id, m_gunData[1].Id);    //显示枪械
    }

    /// <summary>
    /// 停止攻击
    /// </summary>
    public void StopAttack()
    {
        // Release handler. Rifles stop their sound. Submachine guns with ids 9 and 18 switch to
        // the magnum handling sound, ids 1 and 13 just stop, and the rest switch to the submachine
        // handling sound; other gun types keep their sound.
        if (!PlayerMovementsF.instance.GetControlled())
        {
            return;
        }
        switch (m_gunType)       
        {
            case GunType.rifle:
                PlayerShootAudio.instance.Stop();
                break;
            case GunType.submachineGun:
                if (m_currentGunID == 9 || m_currentGunID == 18)
                {
                    PlayerShootAudio.instance.Stop();  
                    PlayerShootAudio.instance.Play((int)PlayerSoundState.MagnumHandling);
                }
                else if (m_currentGunID == 1 || m_currentGunID == 13)
                {
                    PlayerShootAudio.instance.Stop();
                }
                else
                {
                    PlayerShootAudio.instance.Stop();
                    PlayerShootAudio.instance.Play((int)PlayerSoundState.SubmachineGunHandling);
                }
                break;
            default:
                break;
        }
        // Clearing the held flag stops continuous fire in Update and resets the extra kick on
        // Android.
        m_isPressShoot = false;       //连续射击状态修改
        m_gunFire[m_currentGunID].SetActive(false);   //停止射击把枪火去掉
        // Movement is told to stop unless the gun is a sniper rifle or a reload is running.
        if (m_gunType != GunType.sniperRifle && !m_isInChangeMagazine)         //狙击枪不受此影响,非换弹夹状态此才有效
        {
            PlayerMovementsF.instance.Stop();
        }
        ResetGunPressTime();
    }

    /// <summary>
    /// 停止攻击在newbie3阶段
    /// </summary>
    public void Stop()
    {
        // Does the same sound handling as StopAttack but without the control check. It then
        // releases a raised rocket or bomb through LaunchRocket or FireInTheHole, which still need
        // control; otherwise it puts the animation away.
        switch (m_gunType)
        {
            case GunType.rifle:
                PlayerShootAudio.instance.Stop();
                break;
            case GunType.submachineGun:
                if (m_currentGunID == 9 || m_currentGunID == 18)
                {
                    PlayerShootAudio.instance.Stop();
                    PlayerShootAudio.instance.Play((int)PlayerSoundState.MagnumHandling);
                }
                else if (m_currentGunID == 1 || m_currentGunID == 13)
                {
                    PlayerShootAudio.instance.Stop();
                }
                else
                {
                    PlayerShootAudio.instance.Stop();
                    PlayerShootAudio.instance.Play((int)PlayerSoundState.SubmachineGunHandling);
                }
                break;
            default:
                break;
        }
        m_isPressShoot = false;       //连续射击状态修改
        m_gunFire[m_currentGunID].SetActive(false);   //停止射击把枪火去掉
        if (m_isRocketInHand)
        {
            LaunchRocket();                 //持有火箭弹时自动发射火箭弹
        }
        else if (m_isBombInHand)              //不持有火箭弹时候，持有炸弹就自动投掷炸弹，否则站起来
        {
            FireInTheHole();
        }
        else
        {
            PlayerMovementsF.instance.HideAnim();
        }
        ResetGunPressTime();
    }

    /// <summary>
    /// 战机支援
    /// </summary>
    public void AirSupport()
    {
        // Spends one air support and spawns the bomber at the first path point. The path root
        // moves to the player's x and to the player's z minus 200, keeping its own y; the points
        // are its children, so the whole path moves with it.
        if (m_airSupportNum <= 0)
        {
            return;
        }
        print(m_airSupportNum);
        m_airSupportNum--;
        Vector3 tempPos = m_bomberRoot.transform.position;
        m_bomberRoot.transform.position = new Vector3(this.transform.position.x, tempPos.y, this.transform.position.z - 200);  //根节点位置设置为主角位置减去200
        GameObject bomber = Instantiate(m_bomberPrefab, m_bomberPoints[0].position, m_bomberPoints[0].rotation) as GameObject;  //生成战机
        // SplineController and BomberMove are added at runtime and given the same point list;
        // BomberMove also gets the flight time and the missile prefab.
        bomber.AddComponent<SplineController>();              //战机添加插值组件挂载
        SplineController splineController = bomber.GetComponent<SplineController>();
        splineController.SplineRoot = m_bomberRoot;
        splineController.AutoClose = false;
        splineController.mTransforms = m_bomberPoints;
        BomberMove bomberMove = bomber.AddComponent<BomberMove>();           //战机添加战机设置完成后的节奏组件挂载
        bomberMove.m_splinePoints = m_bomberPoints;
        bomberMove.m_allTime = m_bomberMoveTime;
        bomberMove.m_missile = m_missile;

        
    }

    /// <summary>
    /// 隐藏枪口火焰
    /// </summary>
    public void HideGunFire()
    {
        // Hides only the flash of the equipped gun.
        m_gunFire[m_currentGunID].SetActive(false);    //停止射击
    }
}
