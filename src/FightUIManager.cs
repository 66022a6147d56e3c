/*
 * Runs the in-fight heads-up display: it places the owned item buttons, keeps the mission clock,
 * shows and awards the three stars, sizes and colours the crosshair, and fills a pool of enemy
 * info panels. It also shows floating damage numbers, bomb and rocket warnings, the pause,
 * settings, result and resurrection panels, and a step-by-step guide. In LateUpdate it turns touch
 * drags on Android, or the mouse offset from screen centre in the Windows editor, into player or
 * camera rotation within clamp angles. Start sets the static instance, builds a pool of 15 info
 * panels and measures the attack button's screen rectangle, which the touch handling later depends
 * on. Update advances every timer, including a two-phase revive countdown measured in real time
 * because the panel sets Time.timeScale to 0. Guide steps chain through button handlers and
 * coroutines that wait 3 seconds at normal time scale and then pause the game again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightUIManager : MonoBehaviour
{
	
	/// <summary>
	/// Template label whose colour and text ShowDamagerNum sets before cloning DamagerNumObj, so
	/// each clone starts with that colour and number.
	/// </summary>
	public UILabel DamagerNumLabel;
	public GameObject DamagerNumObj;
	/// <summary>
	/// Last random roll in 0..1, used to pick which jump animation a damage number plays.
	/// </summary>
	private float i_random = 0.0f;
	/// <summary>
	/// Most recent damage number clone; each clone is destroyed one second after it is made.
	/// </summary>
	private GameObject DamagerNumClone;
	
	public Camera m_camera;
	//the camera movement method 1
	public float m_cameraSpeed;
	//the camera movement method 2
	public Camera m_uiCamera;
	/// <summary>
	/// Set in Start to half the screen size; the editor mouse control measures cursor offsets from
	/// this point.
	/// </summary>
	public Vector3 m_screenCenterPosition;
	/// <summary>
	/// Pixels of mouse offset per degree of rotation; the sensitivity slider sets it to 9 - 6 *
	/// value, so 0 gives 9 and 1 gives 3.
	/// </summary>
	public float m_mouseMovePerAngle;
	/// <summary>
	/// Clamp angles serve two ways: as Mathf.Clamp bounds in the editor, and on Android as
	/// thresholds where left and up are taken as 360 + angle, because localEulerAngles reports
	/// 0..360.
	/// </summary>
	public float m_cameraLeftClampAngle;
	public float m_cameraRightClampAngle;
	public float m_cameraUpClampAngle;
	public float m_cameraDownClampAngle;
	/// <summary>
	/// Pixel limits for the width of the standing crosshair in SetCrossShootSize.
	/// </summary>
	public int m_crossMin;
	public int m_crossMax;
	public GameObject m_leftArrow;
	public GameObject m_rightArrow;
	public GameObject m_bomb;
	public GameObject m_rocket;
	public GameObject m_healthPack;
	public GameObject m_moveButton;
	public GameObject m_pauseButton;
	public GameObject m_level;
	public GameObject m_switchGun;
	public GameObject m_attackButton;
	public GameObject m_hideButton;
	public GameObject m_changeMagazineButton;
	public GameObject m_backToMenuPanel;
	public GameObject m_buyWarFund;
	public GameObject m_bloodBar;
	public GameObject m_resurrectionPanel;
	//复活界面内容
	private float m_reviveCountDownTime = 4;
	/// <summary>
	/// Real-time accumulator shared by both revive phases; it is reset to 0 when the first phase
	/// hands over to the second.
	/// </summary>
	private float m_timerRevive;
	public GameObject m_reviveTimeLabel;
	private bool m_isStartReviveCountDown = false;
	/// <summary>
	/// Zero marks "no baseline yet", so the next frame only records Time.realtimeSinceStartup; real
	/// time is used because timeScale is 0 while the revive panel is open.
	/// </summary>
	private float m_lastFrameTime = 0;
	private float m_currentFrameTime;
	/// <summary>
	/// Real seconds the first revive phase waits before the countdown starts.
	/// </summary>
	private float m_timeToAdjustRevivePanelScale = 0.5f;
	private bool m_isStartTimeAdjustReviveScale = false;
	//复活界面钞票内容
	public GameObject m_reviveMoneyLabel;
	//成就界面内容
	public GameObject m_recommendLabel;
	public GameObject m_reward;
	public GameObject m_coinSprite;
	public GameObject m_rewardNum;
	public GameObject m_missionSuccessLabel;
	public GameObject m_missionFailLabel;
	//奖励武器显示面板
	public GameObject m_rewardGunPanel;
	//用于成就界面的星星数和内容文本
	public GameObject[] m_accountStars;
	public UILabel[] m_accountStarLabels;
	//任务失败时，推荐武器面板
	public GameObject[] m_recommendWeapon;
	//右侧的任务信息相关文本
	public UILabel m_timeLabel;
	/// <summary>
	/// Elapsed fight time shown by m_timeLabel; it grows by scaled deltaTime, so it stops while
	/// timeScale is 0.
	/// </summary>
	public float m_timerTime;
	//用于记录设置左侧按键位置的数组
	public Vector3[] m_propPos;
	//十字准星
	public GameObject m_cross;
	public UISprite m_crossPic;
	//冲锋枪瞄准的时候的十字架
	public GameObject m_crossShoot;
	public UISprite m_crossShootPic;
	public UISprite m_crossPointPic;
	public float m_crossShootBounceSpeed;
	public float m_crossShootFlickSpeed;
	//玩家
	public GameObject m_player;
	//用于显示敌人信息
	public Transform m_info;
	//显示子弹数的文本
	public UILabel m_bulletNum;
	//主角受伤闪烁图片
	public GameObject m_flash;
	public GameObject m_account;
	/// <summary>
	/// Position within the current flash cycle; Update starts a Flash coroutine whenever this is
	/// exactly 0.
	/// </summary>
	public float m_flashTimer = 0f;
	/// <summary>
	/// Cycle length: the sum of m_flashTime with 0.01 s added per entry, computed in Start.
	/// </summary>
	public float m_flashAllTime = 0;
	/// <summary>
	/// Flashes still to start; each cycle start decrements it, and reaching 0 clears m_isFlash.
	/// </summary>
	public int m_flashNum;
	/// <summary>
	/// Flash reads colours 0..2 and times 0..5, so these arrays need at least 3 and 6 entries.
	/// </summary>
	public Color[] m_flashColor;
	public float[] m_flashTime;
	public bool m_isFlash = false;
	//狙击镜
	public GameObject m_sniperScope;
	//轰炸机警告图片
	public GameObject m_bombWarning;
	/// <summary>
	/// Seconds the bomb warning stays visible before Update hides it.
	/// </summary>
	public float m_bombWarningTime = 1.5f;
	private bool m_isBombWarning = false;
	private float m_timerBombWarning;
	//火箭炮警告图片
	public GameObject m_rocketWarning;
	public float m_rocketWarningTime = 1.5f;
	private bool m_isRocketWarning = false;
	private float m_timerRocketWarning;
	//游戏暂停界面
	public GameObject m_pauseGamePanel;
	public GameObject m_setPanel;
	public UISlider m_volumeSlider;
	public UISlider m_sensitiveSlider;
	//掉落的弹壳
	public GameObject[] m_bullet;
	public GameObject[] m_firstGun;
	public GameObject[] m_secondGun;
	//判断触碰
	private bool m_isTouch;
	/// <summary>
	/// Index of the touch chosen in LateUpdate to drive rotation and the direction knob.
	/// </summary>
	private int m_touchIndex;
	//用于记录切换镜头缩放的开关
	private bool m_isChangeCameraView;
	//主相机视角
	private float m_mainCameraView;
	//用于记录得到评星条件完成状态的布尔型数组
	private bool[] m_isReachStarRequirment = new bool[3];
	//记录当前任务关卡的星星条件的数组
	private int[] m_starRequirment;
	//评星相关
	public GameObject[] m_star;
	public UILabel[] m_starText;
	//指向角色位置的警告图标
	public GameObject m_warningCircle;
	//方向操控器
	public GameObject m_directionOperator;
	/// <summary>
	/// Largest distance the direction knob may move from its original local position.
	/// </summary>
	public float m_directionOperatorRadius = 30f;
	public GameObject m_uiPanel;
	private Vector3 m_directionOperatorOriginalPosition;
	//获得的星星数量
	private int m_currentGetStarNum;
	//开始战斗到现在用的时间
	private float m_timeFromBegin;
	//新手引导
	public bool m_isShowMoveButton = false;
	public GameObject m_guidePanel;
	public GameObject m_guideMoveButton;
	public GameObject m_guideAttackButton;
	public GameObject m_guideLeftArrow;
	public GameObject m_guideRightArrow;
	public GameObject m_guideHealthButton;
	public GameObject m_guideRocketButton;
	public GameObject m_guideBombButton;
	public GameObject m_guideHideButton;
	//触发攻击键的点按范围
	float m_attackLeftBorder;
	float m_attackRightBorder;
	float m_attackBottomBorder;
	float m_attackTopBorder;
	
	/// <summary>
	/// Assigned in Start, not Awake, so other scripts reading it earlier in the same frame can see
	/// null.
	/// </summary>
	public static FightUIManager instance;
	/// <summary>
	/// Pool of 15 inactive clones of m_info; GetAvailableInfo returns an index into it, and SetInfo
	/// uses that index as num.
	/// </summary>
	ArrayList m_infoArr = new ArrayList();
	
	#region flash
	private void Awake()
	{
		// Caps rendering at 60 frames per second.
		Application.targetFrameRate = 60;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Keeps the device screen from dimming during the fight.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Packs the owned items into consecutive m_propPos slots in the order health, rocket,
		// bomb. For example, with no medicine but rockets and bombs, the rocket takes slot 0 and
		// the bomb slot 1. The bomb does not advance index because it is last.
		int index = 0;
		if (PlayerState.playerState.MedicineNum > 0) {
			m_healthPack.SetActive(true);
			m_healthPack.transform.localPosition = m_propPos[index];
			index++;
		} else {
			m_healthPack.SetActive(false);
		}
		
		if (PlayerState.playerState.RocketNum > 0) {
			m_rocket.SetActive(true);
			m_rocket.transform.localPosition = m_propPos[index];
			index++;
		} else {
			m_rocket.SetActive(false);
		}
		
		if (PlayerState.playerState.BombNum > 0) {
			m_bomb.SetActive(true);
			m_bomb.transform.localPosition = m_propPos[index];
		} else {
			m_bomb.SetActive(false);
		}
		
		// Fills the star texts and may award the mercenary star at once, so it runs before any
		// gameplay reports arrive.
		InitPausePanelStarRequirment();
		
		m_volumeSlider.value = PlayerState.playerState.Volume;
		AudioListener.volume = PlayerState.playerState.Volume;
		
		m_sensitiveSlider.value = PlayerState.playerState.Sensitive;
		
		// Maps sensitivity onto rotation speed: on Android a slider value of 0.5 gives 0.04 + 0.15
		// = 0.19. In the editor, 0.5 gives 9 - 3 = 6 pixels per degree.
		if (Application.platform == RuntimePlatform.Android) {
			m_cameraSpeed = 0.04f + m_sensitiveSlider.value * 0.3f; 
		} else if (Application.platform == RuntimePlatform.WindowsEditor) {
			m_mouseMovePerAngle = 9f - m_sensitiveSlider.value * 6f;
		}
		
		
		
		Input.multiTouchEnabled = true;
		instance = this;
		
		m_screenCenterPosition = new Vector3(Screen.width/2,Screen.height/2,0);
	
		
		//十字架
		m_crossShoot.SetActive(false);
		
		//主角闪烁
		m_flashAllTime = 0f;
		m_flashTimer = 0f;
		// For example, six entries of 0.1 s give a cycle of 0.66 s.
		for (int i = 0; i < m_flashTime.Length; i++) {
			m_flashAllTime += m_flashTime [i] + 0.01f;
		}
		
		// Saved so LateUpdate can clamp the knob around it and ReleaseTouchPanel can put it back.
		m_directionOperatorOriginalPosition = m_directionOperator.transform.localPosition;
		
		// In guide mode every control starts hidden; the guide handlers turn them back on one at a
		// time.
		if (SceneManager.Instance.m_isGuide) {
			m_leftArrow.SetActive(false);
			m_rightArrow.SetActive(false);
			m_bomb.SetActive(false);
			m_rocket.SetActive(false);
			m_healthPack.SetActive(false);	
			m_moveButton.SetActive(false);
			m_pauseButton.SetActive(false);
			m_level.SetActive(false);
			m_switchGun.SetActive(false);
			m_attackButton.SetActive(false);
			m_hideButton.SetActive(false);	
			m_changeMagazineButton.SetActive(false);	
			SetUIPanel(false);
		}
		
		// Pre-creates 15 info panels under m_info's parent so enemy info can be shown without
		// creating objects during play.
		for (int i = 0; i < 15; i++) {
			GameObject go = Instantiate(m_info.gameObject) as GameObject;
			go.transform.parent = m_info.parent;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.SetActive(false);
			m_infoArr.Add(go);
		}
		
		//get touch border
		Vector3 attackButtonPos = m_uiCamera.WorldToScreenPoint(m_attackButton.transform.position);
		float attackButtonWidth = m_attackButton.GetComponent<UISprite>().localSize.x;
		float attackButtonHeight = m_attackButton.GetComponent<UISprite>().localSize.y;
		
		// The rectangle is centred on the button's screen point. With the centre at (800,100) and
		// a 120x120 sprite, x runs from 740 to 860 and y from 40 to 160.
		m_attackLeftBorder = attackButtonPos.x - attackButtonWidth / 2;
		m_attackRightBorder = attackButtonPos.x + attackButtonWidth / 2;
		m_attackBottomBorder = attackButtonPos.y - attackButtonHeight / 2;
		m_attackTopBorder = attackButtonPos.y + attackButtonHeight / 2;
	}
	
	void Update ()
	{
		// Formats the clock as minutes:seconds with a leading zero; 125.7 s gives minute 2 and
		// second 5, shown as "2:05".
		m_timerTime += Time.deltaTime;
		int minute = (int)(m_timerTime / 60);
		int second = (int)(m_timerTime % 60);
		if (second < 10) {
			m_timeLabel.text = minute + ":0" + second;
		} else {
			m_timeLabel.text = minute + ":" + second;
		}
		
		
		m_timeFromBegin += Time.deltaTime;
		// While the settings panel is open, volume follows the slider live rather than waiting for
		// confirmation.
		if (m_setPanel.activeSelf) {
			AudioListener.volume = m_volumeSlider.value;
		}
		
		// With m_flashNum at 2, the first frame starts a Flash and leaves 1. After m_flashAllTime
		// the timer wraps to 0, the next frame starts another Flash, the count drops to 0 and
		// flashing stops, though that last coroutine still plays.
		if(m_isFlash)
		{
			if(m_flashTimer ==0)
			{
				m_flashNum--;
				if(m_flashNum <= 0)
				{
					m_isFlash = false;
				}
				StartCoroutine("Flash");
			}
			
			m_flashTimer += Time.deltaTime;
			if(m_flashTimer >= m_flashAllTime)
			{
				m_flashTimer =0f;
			}
		}
		
		// The crosshair grows and shrinks only while the player is standing, where the shooting
		// crosshair is used.
		if (null != PlayerShootF.instance) {
			if (PlayerShootF.instance.m_isStandUp) {
				SetCrossShootSize();
			}
		}
		
		// Looks up the player by tag each frame until one exists.
		if (null == m_player) {
			m_player = GameObject.FindGameObjectWithTag("Player");
		}	
		
		//---------back to menu -------------------
		if (Application.platform == RuntimePlatform.Android && !SceneManager.Instance.m_isGuide) {
			if (Input.GetKeyDown(KeyCode.Home)) {
				Application.Quit();	
			} else if (Input.GetKeyDown(KeyCode.Escape)) {
				ShowBackToMenu();
			}	
		}
		
		// Eases the field of view 20% of the remaining gap per frame. Going from 40 toward 30
		// gives 38, then 36.4, and so on, until it is within 0.1 of the target.
		if (m_isChangeCameraView) {
			m_camera.fieldOfView = Mathf.Lerp(m_camera.fieldOfView, m_mainCameraView, 0.2f);
			if (Mathf.Abs(m_camera.fieldOfView - m_mainCameraView) < 0.1f) {
				m_isChangeCameraView = false;
			}
		}
		
		// Each warning hides itself once its timer passes the display time; calling with false
		// also clears its flag.
		if (m_isBombWarning) {
			m_timerBombWarning += Time.deltaTime;
			if (m_timerBombWarning >= m_bombWarningTime) {
				BombWarning(false, Vector3.zero);
			}
		}
		
		if (m_isRocketWarning) {
			m_timerRocketWarning += Time.deltaTime;
			if (m_timerRocketWarning >= m_rocketWarningTime) {
				RocketWarning(false, Vector3.zero);
			}
		}
		
		// First revive phase: the first frame only records a baseline; later frames add real
		// elapsed time until m_timeToAdjustRevivePanelScale. Then the countdown starts with the
		// timer and baseline reset.
		if (m_isStartTimeAdjustReviveScale) {
			if (m_lastFrameTime == 0) {
				m_lastFrameTime = Time.realtimeSinceStartup;
			} else {
				m_currentFrameTime = Time.realtimeSinceStartup;
				float offsetTime = m_currentFrameTime - m_lastFrameTime;
				m_lastFrameTime = m_currentFrameTime;
				
				m_timerRevive += offsetTime;
				if (m_timerRevive >= m_timeToAdjustRevivePanelScale) {
					m_isStartTimeAdjustReviveScale = false;
					m_isStartReviveCountDown = true;
					m_timerRevive = 0f;
					m_lastFrameTime = 0;
				}
			}
		}
		
		// Countdown: the label shows countdown - floor(elapsed) - 1. With 4 s, that is "3" during
		// the first second and "0" during the last; at 4 s the panel closes and the scene fails.
		if (m_isStartReviveCountDown) {
			if (m_lastFrameTime == 0) {
				m_lastFrameTime = Time.realtimeSinceStartup;
			} else {
				m_currentFrameTime = Time.realtimeSinceStartup;
				float offsetTime = m_currentFrameTime - m_lastFrameTime;
				m_lastFrameTime = m_currentFrameTime;
				
				m_timerRevive += offsetTime;
				int intTimerLifeTime = (int)m_timerRevive;
				m_reviveTimeLabel.GetComponent<UILabel>().text = (m_reviveCountDownTime - intTimerLifeTime - 1).ToString();
				
				if (m_timerRevive >= m_reviveCountDownTime) {
					m_isStartReviveCountDown = false;
					SetResurrection(false);
					SceneManager.Instance.SceneFail();
				}
				
			}
		}
		
		
	}
	
	private void ShowBackToMenu()
    {
		// Pauses the game behind the back-to-menu panel and silences walking and enemy gun sounds,
		// since those would otherwise keep playing.
		m_backToMenuPanel.SetActive(true);
		Time.timeScale = 0;
		WalkingFastAudio.instance.Stop();
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		if (enemies.Length > 0) {
			for (int index = 0; index < enemies.Length; index++) {
				// Every object tagged "enemy" is expected to carry an EnemyShoot component.
				enemies[index].GetComponent<EnemyShoot>().GunSoundStop();
			}
		}
    }
	
	public void CloseBackMenu()
	{
		// Restores normal time and applies the slider volume when leaving the back-to-menu panel.
		Time.timeScale = 1;
		AudioListener.volume = m_volumeSlider.value;
		m_backToMenuPanel.SetActive(false);
	}
	
	//为了处理按下键死机问题
	private void LateUpdate()
	{
		// Rotation is skipped during the guide until the move button has been revealed, and
		// whenever the game is paused.
		if (SceneManager.Instance.m_isGuide && !m_isShowMoveButton) {
			return;	
		}
		if (Time.timeScale == 0) {	//暂停时不转动
			return;
		}
		
		if(Application.platform == RuntimePlatform.Android)
		{
			//--------mouse rotation (we use LateUpdate instead of Update, once a frame, for avoiding interceeding of player character rotation and camera control's Ctrl------------------
			if (SceneManager.Instance.GetCameraFollow()) {
				// While the camera is following something, player input does not rotate anything.
				return ;
			}
			// m_isTouch is true between PressTouchPanel and ReleaseTouchPanel.
			if (m_isTouch) {
				if (Input.touchCount > 0) {
					// Among touches outside the attack rectangle that are moving, the one with the
					// largest movement this frame wins. If none qualifies, touch 0 is used and
					// touchMaxDeltaPosition stays 0.
					m_touchIndex = 0;
					//在开火按键范围内的选中的触碰点
					float touchMaxDeltaPosition = 0f;
					//搜索按下代表镜头的滑动镜头的手指位置
					for (int i = 0; i < Input.touchCount; i++) {
						if (Input.touches[i].position.x < m_attackLeftBorder || Input.touches[i].position.x > m_attackRightBorder
							|| Input.touches[i].position.y < m_attackBottomBorder || Input.touches[i].position.y > m_attackTopBorder) {
							if (Input.touches[i].phase == TouchPhase.Moved) {
								if (Input.touches[i].deltaPosition.magnitude > touchMaxDeltaPosition) {
									touchMaxDeltaPosition = Input.touches[i].deltaPosition.magnitude;
									m_touchIndex = i;
								}
							}
						}	
					}
					
					// The chosen finger's movement also moves the on-screen direction knob.
					Vector2 deltaPosition = Input.GetTouch(m_touchIndex).deltaPosition;
					Vector3 movePosition = new Vector3(deltaPosition.x, deltaPosition.y, 0);
					// When the new knob position would leave the circle, its offset is scaled back
					// onto the rim. With radius 30, origin (0,0) and a target of (40,30), the
					// distance is 50, so the knob lands at 30/50 * (40,30) = (24,18).
					if (Vector3.Distance(m_directionOperatorOriginalPosition, m_directionOperator.transform.localPosition + movePosition) > m_directionOperatorRadius) {
						float distanceFromTheOriginalPosition = 
							Vector3.Distance(m_directionOperatorOriginalPosition, m_directionOperator.transform.localPosition + movePosition);
						m_directionOperator.transform.localPosition =  m_directionOperatorRadius / distanceFromTheOriginalPosition * 
							(m_directionOperator.transform.localPosition + movePosition - m_directionOperatorOriginalPosition)
								+ m_directionOperatorOriginalPosition;
					} else {
						m_directionOperator.transform.localPosition = m_directionOperator.transform.localPosition + movePosition;
					}
					
					// A standing player turns the player object at m_cameraSpeed / 2.7, halved
					// again for drags under 2 pixels. Otherwise the camera turns at full speed,
					// divided by 3 for slow drags.
					if (null != m_player && PlayerShootF.instance.m_isStandUp) {
						float cameraSpeed = m_cameraSpeed / 2.7f;
						if (touchMaxDeltaPosition < 2f) {
							cameraSpeed = cameraSpeed / 2f;
					
						}	
						// Pitch subtracts the vertical drag, so dragging up lowers the X angle,
						// which tilts the view upward.
						m_player.transform.eulerAngles = new Vector3(
							m_player.transform.localEulerAngles.x - deltaPosition.y * cameraSpeed, 
							m_player.transform.localEulerAngles.y + deltaPosition.x * cameraSpeed, 
							0);
						
						// Yaw is valid in 0..right and (360 + left)..360. With left -60 and right
						// 60, a leftward drag landing at 250 snaps to 300, and a rightward drag
						// landing at 70 snaps to 60.
						if (deltaPosition.x < 0) {
							if (m_player.transform.localEulerAngles.y < 360 + m_cameraLeftClampAngle && m_player.transform.localEulerAngles.y > m_cameraRightClampAngle) {
								m_player.transform.localEulerAngles = new Vector3(m_player.transform.localEulerAngles.x, 360 + m_cameraLeftClampAngle, 0);
							}
						} else if (deltaPosition.x > 0) {
							if (m_player.transform.localEulerAngles.y > m_cameraRightClampAngle && m_player.transform.localEulerAngles.y < 360 + m_cameraLeftClampAngle) {
								m_player.transform.localEulerAngles = new Vector3(m_player.transform.localEulerAngles.x, m_cameraRightClampAngle, 0);
							}
						}
						
						// Pitch uses the same wrap test with the up and down angles. An upward
						// drag into the gap snaps to 360 + up; a downward drag into the gap snaps
						// to down.
						if (deltaPosition.y > 0) {
							if (m_player.transform.localEulerAngles.x < 360 + m_cameraUpClampAngle && m_player.transform.localEulerAngles.x > m_cameraDownClampAngle) {
								m_player.transform.localEulerAngles = new Vector3(m_cameraUpClampAngle + 360, m_player.transform.localEulerAngles.y, 0);
							}		
						} else if (deltaPosition.y < 0) {
							if (m_player.transform.localEulerAngles.x < 360 + m_cameraUpClampAngle && m_player.transform.localEulerAngles.x > m_cameraDownClampAngle) {
							m_player.transform.localEulerAngles = new Vector3(m_cameraDownClampAngle, m_player.transform.localEulerAngles.y, 0);
								
							}		
						}
					}else {
						// Crouched or without a player, the same drag rotates the camera instead,
						// clamped with the same rules.
						float cameraSpeed = m_cameraSpeed;
						if (touchMaxDeltaPosition < 2f) {
							cameraSpeed = cameraSpeed / 3f;
					
						}
						m_camera.transform.eulerAngles = new Vector3(
							m_camera.transform.localEulerAngles.x - deltaPosition.y * cameraSpeed, 
							m_camera.transform.localEulerAngles.y + deltaPosition.x * cameraSpeed, 
							0);
						
						if (deltaPosition.x < 0) {
							if (m_camera.transform.localEulerAngles.y < 360 + m_cameraLeftClampAngle && m_camera.transform.localEulerAngles.y > m_cameraRightClampAngle) {
								m_camera.transform.localEulerAngles = new Vector3(m_camera.transform.localEulerAngles.x, 360 + m_cameraLeftClampAngle, 0);
							}
						} else if (deltaPosition.x > 0) {
							if (m_camera.transform.localEulerAngles.y > m_cameraRightClampAngle && m_camera.transform.localEulerAngles.y < 360 + m_cameraLeftClampAngle) {
								m_camera.transform.localEulerAngles = new Vector3(m_camera.transform.localEulerAngles.x, m_cameraRightClampAngle, 0);
							}
						}
						
						if (deltaPosition.y > 0) {
							if (m_camera.transform.localEulerAngles.x < 360 + m_cameraUpClampAngle && m_camera.transform.localEulerAngles.x > m_cameraDownClampAngle) {
								m_camera.transform.localEulerAngles = new Vector3(m_cameraUpClampAngle + 360, m_camera.transform.localEulerAngles.y, 0);
							}		
						} else if (deltaPosition.y < 0) {
							if (m_camera.transform.localEulerAngles.x < 360 + m_cameraUpClampAngle && m_camera.transform.localEulerAngles.x > m_cameraDownClampAngle) {
							m_camera.transform.localEulerAngles = new Vector3(m_cameraDownClampAngle, m_camera.transform.localEulerAngles.y, 0);
								
							}		
						}
					}
				}
				 
			}
			
		}else if(Application.platform == RuntimePlatform.WindowsEditor && !SceneManager.Instance.GetCameraFollow())
		{
			// The editor maps the cursor's absolute offset from screen centre straight to angles.
			// With 6 pixels per degree, a cursor 120 pixels right of centre gives yaw 20, clamped
			// between left and right.
			Vector3 t_currentMousePosition = Input.mousePosition;

			if (null != m_player && PlayerShootF.instance.m_isStandUp) {
				m_player.transform.rotation = Quaternion.Euler(
					Mathf.Clamp(-(t_currentMousePosition.y - m_screenCenterPosition.y) / m_mouseMovePerAngle, m_cameraUpClampAngle, m_cameraDownClampAngle),
					Mathf.Clamp((t_currentMousePosition.x - m_screenCenterPosition.x) / m_mouseMovePerAngle, m_cameraLeftClampAngle, m_cameraRightClampAngle),
					0
				);	
			} else {
				// The camera is steered only while the player is alive.
				if (null != PlayerHealth.instance && !PlayerHealth.instance.m_isDead) {
					m_camera.transform.eulerAngles = new Vector3(
						Mathf.Clamp(-(t_currentMousePosition.y - m_screenCenterPosition.y) / m_mouseMovePerAngle, m_cameraUpClampAngle, m_cameraDownClampAngle),
						Mathf.Clamp((t_currentMousePosition.x - m_screenCenterPosition.x) / m_mouseMovePerAngle, m_cameraLeftClampAngle, m_cameraRightClampAngle),
						0
					);
				}
			}
		}

		
	
	}
	
	public int GetAvailableInfo()
	{
		// Returns the first inactive pool index, or -1 with an error logged when all 15 are in
		// use; callers must check for -1 before passing it to SetInfo.
		int index = -1;
		for (int i = 0; i < m_infoArr.Count; i++) {
			if (!((GameObject)m_infoArr[i]).activeSelf) {
				index = i;
				break;
			} else {
				if (i == m_infoArr.Count - 1) {
					Debug.LogError("无可用的信息显示面板可用");
				}
			}
		}
		return index;
	}
	
	public void SetUIPanel(bool state)
	{
		// Shows or hides the main control panel as a whole.
		m_uiPanel.SetActive(state);
	}
	
	#endregion
	
	
	#region star
	
	/// <summary>
	/// Reads the level's requirement array as two pairs: type, value, type, value. Star 0 is always
	/// "Kill all enemies"; stars 1 and 2 come from the pairs, and each text goes to both the pause
	/// panel and the result panel.
	/// </summary>
	private void InitPausePanelStarRequirment()
	{
		// The array needs at least 4 entries, and every star array here needs 3 elements.
		m_starRequirment = PlayerState.playerState.GetRequirement();
		for (int index = 0; index < m_star.Length; index++) {
			m_star[index].SetActive(false);
			m_accountStars[index].SetActive(false);
		}

		for (int index = 0; index < m_isReachStarRequirment.Length; index++) {
			m_isReachStarRequirment[index] = false;
		}
		
		m_starText[0].text = "Kill all enemies";
		m_accountStarLabels[0].text = "Kill all enemies";
		// For example {ReleaseRocket, 2, HeadShot, 5} gives "Use 2 bazooka" for star 1 and
		// "Headshot 5 times" for star 2; a type not listed leaves that label unchanged.
		for (int index = 0; index < 2; index++) {
			if (m_starRequirment[2 * index] == (int)RequirementData.ReleaseGrenade) {
				int nGreandeNum = m_starRequirment[2 * index + 1];
				m_starText[index + 1].text = "Use " + nGreandeNum + " grenade";
				m_accountStarLabels[index + 1].text = "Use " + nGreandeNum + " grenade";
			} else if (m_starRequirment[2 * index] == (int)RequirementData.ReleaseRocket) {
				int nRocketNum = m_starRequirment[2 * index + 1];
				m_starText[index + 1].text = "Use " + nRocketNum + " bazooka";
				m_accountStarLabels[index + 1].text = "Use " + nRocketNum + " bazooka";
			} else if (m_starRequirment[2 * index] == (int)RequirementData.UseMedicalKit) {
				int nHealNum = m_starRequirment[2 * index + 1];
				m_starText[index + 1].text = "Use " + nHealNum + " medical kit";
				m_accountStarLabels[index + 1].text = "Use " + nHealNum + " medical kit";
			} else if (m_starRequirment[2 * index] == (int)RequirementData.KillContinuously) {
				int nContinueKillingTimes = m_starRequirment[2 * index + 1];
				m_starText[index + 1].text = "Kill " + nContinueKillingTimes + " enemies continuously";
				m_accountStarLabels[index + 1].text = "Kill " + nContinueKillingTimes + " enemies continuously";
			} else if (m_starRequirment[2 * index] == (int)RequirementData.HeadShot) {
				int nHeadShootTimes = m_starRequirment[2 * index + 1];
				m_starText[index + 1].text = "Headshot " + nHeadShootTimes + " times";
				m_accountStarLabels[index + 1].text = "Headshot " + nHeadShootTimes + " times";
			} else if (m_starRequirment[2 * index] == (int)RequirementData.HealthPoint) {
				int nHealthPoint = m_starRequirment[2 * index + 1];
				m_starText[index + 1].text = "Finish the mission with at least " + nHealthPoint + "% health point";
				m_accountStarLabels[index + 1].text = "Finish the mission with at least " + nHealthPoint + "% health point";
			} else if (m_starRequirment[2 * index] == (int)RequirementData.DestroyUnmannedPlane) {
				m_starText[index + 1].text = "Dstroy an unmanned plane";
				m_accountStarLabels[index + 1].text = "Dstroy an unmanned plane";
			} else if (m_starRequirment[2 * index] == (int)RequirementData.DestroyRobot) {
				m_starText[index + 1].text = "Destroy a Robot";
				m_accountStarLabels[index + 1].text = "Destroy a Robot";
			} else if (m_starRequirment[2 * index] == (int)RequirementData.EquipTwoMercenaries) {
				m_starText[index + 1].text = "Equip two mercenaries";
				m_accountStarLabels[index + 1].text = "Equip two mercenaries";
			} else if (m_starRequirment[2 * index] == (int)RequirementData.TimeLimit) {
				int nFinishedTime = m_starRequirment[2 * index + 1];
				m_starText[index + 1].text = "Finish the mission in " + nFinishedTime + " minutes";
				m_accountStarLabels[index + 1].text = "Finish the mission in " + nFinishedTime + " minutes";
			}
		}
		// Reports the equipped mercenary count right away, so the mercenary star can be awarded
		// before the fight starts.
		MercenaryData[] mercenaryDatas = PlayerState.playerState.GetMercenary();
		SetStarNum((int)StarRequirment.euqipTwoMercenaries, mercenaryDatas.Length);
	}
	
	public void SetStarNum(int requirment, int num)
	{
		//因为所有进入游戏后的佣兵需要满足的数目都是<=0，所以会检测到满足的条件,所以需要放在最先调用
		if (requirment == (int)StarRequirment.killAll && num >= 1 && !m_isReachStarRequirment[0]) {
			m_isReachStarRequirment[0] = true;
			m_currentGetStarNum += 1;
			m_star[0].SetActive(true);
			m_accountStars[0].SetActive(true);
			SetStarNum((int)StarRequirment.timeLimit, m_timeFromBegin / 60f);
		}
		
		for (int index = 0; index < 2; index++) {
			// A pair matches when the reported code minus one equals the stored type and num
			// reaches the stored value. For example, a stored pair (3,5) is met by SetStarNum(4,
			// 5). The flags award each star only once, and each award adds one to
			// m_currentGetStarNum.
			if (requirment - 1== m_starRequirment[2 * index] && num >= m_starRequirment[2 * index + 1] && !m_isReachStarRequirment[index + 1]) {
				m_isReachStarRequirment[index + 1] = true;
				m_star[index + 1].SetActive(true);
				m_accountStars[index + 1].SetActive(true);
				m_currentGetStarNum += 1;
			}
		}
	}
	
	public void SetStarNum(int starRequirment, float minute)
	{
		for (int index = 0; index < 2; index++) {
			// Time-based variant: the star is met when the elapsed minutes are at most the stored
			// limit, so 2.5 minutes meets a limit of 3.
			if (starRequirment - 1== m_starRequirment[2 * index] && minute <= m_starRequirment[2 * index + 1] && !m_isReachStarRequirment[index + 1]) {
				m_isReachStarRequirment[index + 1] = true;
				m_star[index + 1].SetActive(true);
				m_accountStars[index + 1].SetActive(true);
				m_currentGetStarNum += 1;
			}
		}
	}
	
	public int GetStarNum()
	{
		// Count of stars won so far, from 0 to 3.
		return m_currentGetStarNum;
	}
	#endregion
	
	
	#region button

	
	private void MoveToRight()
	{

		// Forwards the button press to the player's movement.
		PlayerMovementsF.instance.MoveTorRight();
	}
	
	
	
	private void MoveToLeft()
	{
		PlayerMovementsF.instance.MoveToLeft();
	}
	
	private void Hide()
	{
		// The hide button doubles as the fire button while a rocket or bomb is in hand; otherwise
		// it plays the hide animation.
		if (PlayerShootF.instance.m_isRocketInHand) {
			PlayerShootF.instance.LaunchRocket();
		} else if (PlayerShootF.instance.m_isBombInHand) {
			PlayerShootF.instance.FireInTheHole();
		} else {
			PlayerMovementsF.instance.HideAnim();
		}
		
	}
	
	private void ChangeMagazine()
	{ 
		// Starts PlayerShootF's ChangeMagazine coroutine by name on that component.
		PlayerShootF.instance.StartCoroutine("ChangeMagazine");
	}
	
	public void FireInTheHole()
	{
		// A rocket already in hand takes precedence and is launched; otherwise the bomb is thrown.
		if (null != PlayerShootF.instance ) {
			if (PlayerShootF.instance.m_isRocketInHand) {
				PlayerShootF.instance.LaunchRocket();
			} else {
				PlayerShootF.instance.FireInTheHole();	
			}
			
		}
	}
	
	public void LaunchRocket()
	{
		if (null != PlayerShootF.instance ) {
			// The mirror of FireInTheHole: a bomb already in hand is thrown instead of launching a
			// rocket.
			if (PlayerShootF.instance.m_isBombInHand) {
				PlayerShootF.instance.FireInTheHole();
			} else {
				PlayerShootF.instance.LaunchRocket();	
			}
		}
	}
	
	private void AddBlood()
	{
		// As with Hide, a held rocket or bomb is fired first; healing happens only with neither in
		// hand.
		if (PlayerShootF.instance.m_isRocketInHand) {
			PlayerShootF.instance.LaunchRocket();
		}  else if (PlayerShootF.instance.m_isBombInHand) {
			PlayerShootF.instance.FireInTheHole();
		} else {
			if (null != PlayerHealth.instance) {
				PlayerHealth.instance.AddBlood();	
			}	
		}

	}
	
	
	
	public void Attack()
	{
		// Only acts while the player is controllable; with a normal gun it sets the shoot flag,
		// which StopAttack releases.
		if (PlayerMovementsF.instance.GetControlled()) {
			if (PlayerShootF.instance.m_isRocketInHand) {
				PlayerShootF.instance.LaunchRocket();
			} else if (PlayerShootF.instance.m_isBombInHand) {
				PlayerShootF.instance.FireInTheHole();
			} else {
				PlayerShootF.instance.m_isPressShoot = true;
			}
		}
			
	}
	
	public void StopAttack()
	{
			// Ends shooting through PlayerShootF.
			PlayerShootF.instance.StopAttack();	
	}
	
	
	#endregion
	

	#region info
	
	public void SetInfo(Vector3 v, string name, Color color, float percent, int num)
	{
		// Updates pooled panel num: colour and name are written only when they differ, the HP fill
		// is set to percent (0..1), and the panel is shown at world position v. num should come
		// from GetAvailableInfo.
		if (((GameObject)m_infoArr[num]).transform.FindChild("name/Label").GetComponent<UILabel>().color != color) {
			((GameObject)m_infoArr[num]).transform.FindChild("name/Label").GetComponent<UILabel>().color = color;
		}
		if (((GameObject)m_infoArr[num]).transform.FindChild("name/Label").GetComponent<UILabel>().text != name) {
			((GameObject)m_infoArr[num]).transform.FindChild("name/Label").GetComponent<UILabel>().text = name;
		}
		
		((GameObject)m_infoArr[num]).transform.FindChild("HP/blood").GetComponent<UISprite>().fillAmount = percent;
		((GameObject)m_infoArr[num]).SetActive(true);
		((GameObject)m_infoArr[num]).transform.position = v;
	}
	
	public void SetInfo(bool state, int num)
	{
		// Only hides the panel; passing true does nothing.
		if (!state) {
			((GameObject)m_infoArr[num]).SetActive(false);	
		}
	}
	
	
	public void SetCrossRed()
	{

		// Crouched players get the simple cross in red. Standing players get the shooting cross,
		// except when the first gun is a sniper rifle and no rocket is in hand, where both crosses
		// stay hidden.
		if (!PlayerShootF.instance.m_isStandUp) {
			m_cross.SetActive(true);
			m_crossPic.color = Color.red;
			m_crossShoot.SetActive(false);
		} else {
			m_cross.SetActive(false);
			if (PlayerShootF.instance.m_gunData[0].Type == (int)GunType.sniperRifle && !PlayerShootF.instance.m_isRocketInHand) {
				m_crossShoot.SetActive(false);
			} else {
				m_crossShoot.SetActive(true);
				m_crossShootPic.color = Color.red;
				m_crossPointPic.color = Color.red;
			}
		}

	}
	
	private void SetCrossShootSize()
	{
		// When the shoot timer is 0 the cross widens by GetTimeBetweenTwoBullets *
		// m_crossShootFlickSpeed, up to m_crossMax. Otherwise it narrows by timer *
		// m_crossShootBounceSpeed, down to m_crossMin. For example width 60, timer 0.1 and speed
		// 100 give 50. Height always matches width.
		int crossSize = m_crossShootPic.width;
		if (PlayerShootF.instance.GetShootTimer() == 0f) {
			crossSize += (int)(PlayerShootF.instance.GetTimeBetweenTwoBullets() * m_crossShootFlickSpeed);
			if (crossSize >= m_crossMax) {
				crossSize = m_crossMax; 
			}
		} else {
			crossSize -= (int)(PlayerShootF.instance.GetShootTimer() * m_crossShootBounceSpeed);
			if (crossSize <= m_crossMin) {
				crossSize = m_crossMin; 
			}
		} 
		m_crossShootPic.width = crossSize;
		m_crossShootPic.height = crossSize;
	}

	public void SetCrossWhite()
	{
	
		// Same selection as SetCrossRed, with white instead of red.
		if (!PlayerShootF.instance.m_isStandUp) {
			m_cross.SetActive(true);
			m_crossPic.color = Color.white;
			m_crossShoot.SetActive(false);
		} else {
			m_cross.SetActive(false);
			if (PlayerShootF.instance.m_gunData[0].Type == (int)GunType.sniperRifle && !PlayerShootF.instance.m_isRocketInHand) {
				m_crossShoot.SetActive(false);
			} else {
				m_crossShoot.SetActive(true);
				m_crossShootPic.color = Color.white;
				m_crossPointPic.color = Color.white;
			}
		}
	}
	
	
	
	
	public void SetInfo(bool state)
	{
		// Toggles the template info object itself, not a pooled copy.
		m_info.gameObject.SetActive(state);
	}

	
	public void SetMainCameraView()
	{
		// Turns camera pitch into a target field of view. An X above 180 is a negative, upward
		// pitch, so currentField measures the distance from the up limit. With up -30 and down 30,
		// a pitch of 330 gives 0 and a view of 26; a pitch of 30 gives 60 and a view of 26 - 10/60
		// * 60 = 16. Update then eases toward it.
		float currentField = 0f;
		if (m_camera.transform.rotation.eulerAngles.x > 180) {
			currentField = m_camera.transform.eulerAngles.x - (360 - Mathf.Abs(m_cameraUpClampAngle));
		} else {
			currentField = m_camera.transform.eulerAngles.x + Mathf.Abs(m_cameraUpClampAngle);
		}
		m_mainCameraView = 26 - 10 / (Mathf.Abs(m_cameraUpClampAngle) + Mathf.Abs(m_cameraDownClampAngle)) * currentField;
		m_isChangeCameraView = true;
	}
	public void SetMainGameraView(float field)
	{
		// Sets the target field of view directly; Update eases the camera toward it.
		m_mainCameraView = field;
		m_isChangeCameraView = true;
	}
	
	
	#endregion
	
	
	
	#region bullet
	public void ShowBulletNum(int currentNum, int allNum)
	{
		// Shows ammo as current/total, for example "12/90".
		m_bulletNum.text = currentNum + "/" + allNum;	
	}
	
	
	public void Account(bool state)
	{
		// Opens the result panel with sound muted; on Android an interstitial ad is requested
		// first.
		if(Application.platform == RuntimePlatform.Android) {
			Adunion4Unity.Instance.showInterstitialAd("gamegift");
		}
		AudioListener.volume = 0;
		m_account.SetActive(true);
		m_reward.SetActive(state);
		m_recommendLabel.SetActive(!state);
		m_missionSuccessLabel.SetActive(state);
		m_missionFailLabel.SetActive(!state);
		m_coinSprite.SetActive(state);
		
		// A win shows the reward money. A loss shows only the recommended weapon whose array index
		// equals the recommended gun id; an id outside the array hides them all.
		if (state) {
			m_rewardNum.GetComponent<UILabel>().text = PlayerState.playerState.GetRewardMoney().ToString();
		} else {
			int nRecommendGunId = PlayerState.playerState.GetRecommendGunId();
			for (int index = 0; index < m_recommendWeapon.Length; index++) {
				if (nRecommendGunId == index) {
					m_recommendWeapon[index].SetActive(true);
				} else {
					m_recommendWeapon[index].SetActive(false);
				}
			}
		}
	}
	

	


	public void ClickAccountContinue()
	{
		// Restores the saved volume that Account muted before continuing.
		AudioListener.volume = PlayerState.playerState.Volume;
		SceneManager.Instance.Continue();
	}
	
	#endregion
	
	
	/// <summary>
	/// Plays three on/off pulses using colours 0..2 and waits 0..5. The Update cycle in
	/// m_flashAllTime adds 0.01 s per wait on top of these.
	/// </summary>
	public IEnumerator Flash()
	{
		print("flashing");
		m_flash.SetActive(true);
		UISprite flash = m_flash.GetComponent<UISprite>();
		flash.color = m_flashColor [0];
		yield return new WaitForSeconds(m_flashTime [0]);
		m_flash.SetActive(false);
		yield return new WaitForSeconds(m_flashTime [1]);
		m_flash.SetActive(true);
		flash.color = m_flashColor [1];		
		yield return new WaitForSeconds(m_flashTime [2]);
		m_flash.SetActive(false);
		yield return new WaitForSeconds(m_flashTime [3]);
		m_flash.SetActive(true);
		flash.color = m_flashColor [2];
		yield return new WaitForSeconds(m_flashTime [4]);
		m_flash.SetActive(false);
		yield return new WaitForSeconds(m_flashTime [5]);
	}
	
	#region snipe
	public void Concentrate()
	{
		// Forwards the aim request to PlayerShootF.
		PlayerShootF.instance.Concentrate();
	}
	//狙击镜
	public void SetSniperScope(bool state)
	{
		// Shows or hides the sniper scope overlay.
		m_sniperScope.SetActive(state);
	}
	
	#endregion
	
	

	
	public void ChangeGun()
	{
		// Gun switching is forwarded only when a shooter exists.
		if (null != PlayerShootF.instance ) {  
			PlayerShootF.instance.ChangeGun();
		}
	}
	
	//判断触碰
	public void PressTouchPanel()
	{
		// Marks a finger as down on the touch panel, which enables LateUpdate's drag handling.
		m_isTouch = true;
	}
	
	public void ReleaseTouchPanel()
	{
		// Ending the touch also recentres the direction knob.
		m_isTouch = false;
		m_directionOperator.transform.localPosition = m_directionOperatorOriginalPosition;
	}
	
	
	
	//空袭
	private void AirSupport()
	{
		// Forwards the air support request when a shooter exists.
		if (null != PlayerShootF.instance ) {
			PlayerShootF.instance.AirSupport();
		}
	
	}
	
	
	//警告
	public void BombWarning(bool state,Vector3 position)
	{
		// Showing restarts the timer; Update calls back with false once m_bombWarningTime has
		// passed.
		m_isBombWarning = state;
		if (state) {
			m_timerBombWarning = 0f;
		} 
		m_bombWarning.SetActive(state);
	}
	
	public void ShowBombCircle(Vector3 position)
	{
		// Spawns a warning circle at the given point and sets its AutoDestroy m_time to 2.
		GameObject go = Instantiate(m_warningCircle) as GameObject;
		go.GetComponent<AutoDestroy>().m_time = 2f;
		go.transform.position = position;
	}
	
	public void RocketWarning(bool state,Vector3 position)
	{
		// Showing restarts the timer and spawns a warning circle at the target point; Update hides
		// the warning after m_rocketWarningTime.
		m_isRocketWarning = state;
		if (state) {
			m_timerRocketWarning = 0f;
			GameObject go = Instantiate(m_warningCircle) as GameObject;
			go.transform.position = position;
		}
		m_rocketWarning.SetActive(state);
	}
	
	
	//弹壳
	public void ShowCartridgeCase()
	{
		// Random.Range with ints excludes the upper bound, so any cartridge in the array can be
		// chosen.
		m_bullet[Random.Range(0, m_bullet.Length)].SetActive(true);	
	}
	
	/// <summary>
	/// 显示枪
	/// </summary>
	public void ShowGun(int firstGunID, int secondGunID)
	{
		// Shows only the gun whose index equals each id. The loop runs over m_firstGun's length
		// and also indexes m_secondGun, so that array must be at least as long; an id out of range
		// hides every gun in that set.
		for (int index = 0; index < m_firstGun.Length; index++) {
			if (index == firstGunID) {
				m_firstGun[index].SetActive(true);
			} else {
				m_firstGun[index].SetActive(false);
			}
			
			if (index == secondGunID) {
				m_secondGun[index].SetActive(true);
			} else {
				m_secondGun[index].SetActive(false); 
			}
		}
	}
	
	//点击暂停按钮
	public void PauseGame()
	{
		// Pauses behind the pause panel the same way ShowBackToMenu does, after requesting an ad
		// on Android.
		if(Application.platform == RuntimePlatform.Android) {
			Adunion4Unity.Instance.showInterstitialAd("gamepause");
		}
		m_pauseGamePanel.SetActive(true);
		Time.timeScale = 0;
		WalkingFastAudio.instance.Stop();
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		if (enemies.Length > 0) {
			for (int index = 0; index < enemies.Length; index++) {
				enemies[index].GetComponent<EnemyShoot>().GunSoundStop();
			}
		}
	}
	
	public void ShowSetPanel()
	{
		// Opens the settings panel; while it is open, Update applies slider volume live.
		m_setPanel.SetActive(true);
	}
	
	public void BackToFirstScene()
	{
		// Time.timeScale carries across scene loads, so it is restored before loading scene 0.
		Time.timeScale = 1;
		AudioListener.volume = m_volumeSlider.value;
		Application.LoadLevel(0);
	}
	
	public void ContinueGame()
	{	
		// Closes the pause panel and restores normal time and the slider volume.
		m_pauseGamePanel.SetActive(false);
		Time.timeScale = 1;
		AudioListener.volume = m_volumeSlider.value;
	}
	
	public void SetVolumeAndSensitive()
	{
		// Applies both sliders with the same mappings as Start, saves them to the player state,
		// and closes the settings panel.
		AudioListener.volume = m_volumeSlider.value;
		if (Application.platform == RuntimePlatform.Android) {
			m_cameraSpeed = 0.04f + m_sensitiveSlider.value * 0.3f; 
		} else if (Application.platform == RuntimePlatform.WindowsEditor) {
			m_mouseMovePerAngle = 9f - m_sensitiveSlider.value * 6f;
		}
		PlayerState.playerState.SetVolumAndSensitive(m_volumeSlider.value, m_sensitiveSlider.value);
		m_setPanel.SetActive(false);
	}
	
	//更改生命值血条长度
	public void SetHealthBloodBarPercent(float percent)
	{
		// percent is a fill fraction from 0 to 1 on the health bar sprite.
		m_bloodBar.GetComponent<UISprite>().fillAmount = percent;
	}
	
	//隐藏箭头
	public void HideArrow(ArrowDirection direction)
	{
		// Right leaves only the right arrow visible; any other direction leaves only the left
		// arrow.
		if (direction==ArrowDirection.right) {
			m_leftArrow.SetActive(false);
			m_rightArrow.SetActive(true);
			
		} else {
			m_leftArrow.SetActive(true);
			m_rightArrow.SetActive(false);	
		}
	}
	//显示箭头
	public void ShowArrow(ArrowDirection direction)
	{
		// Right re-shows the left arrow and any other direction re-shows the right arrow; neither
		// arrow is hidden here.
		if (direction==ArrowDirection.right) {
			m_leftArrow.SetActive(true);
		} else {
			m_rightArrow.SetActive(true);	
		}
	}
	
	//新手指导
	//第一步操作
	public void ShowGuideMove()
	{
		// Guide chain: this prompt, then GuideMove, 3 s, the attack prompt, ClickGuideAttack, 3 s,
		// the hide prompt, ClickGuideHideButton. The coroutines use scaled time, so each click
		// handler resets timeScale to 1 before waiting.
		Time.timeScale = 0;
		m_guidePanel.SetActive(true);
		m_guideMoveButton.SetActive(true);
	}
	
	public void GuideMove()
	{
		Time.timeScale = 1;
		
		m_guideMoveButton.SetActive(false);
		m_guidePanel.SetActive(false);
		SetUIPanel(true);
		m_moveButton.SetActive(true);
		// Lets LateUpdate start handling rotation while still in guide mode.
		m_isShowMoveButton = true;

		StartCoroutine(ShowGuideAttack());
	}

	
	//第二步攻击行为
	private IEnumerator ShowGuideAttack()
	{
		yield return new WaitForSeconds(3f);
		
		Time.timeScale = 0;
		m_guidePanel.SetActive(true);
		m_guideAttackButton.SetActive(true);
		
	}
	
	public void ClickGuideAttack()
	{
		Time.timeScale = 1;
		m_guideAttackButton.SetActive(false);
		m_guidePanel.SetActive(false);
		m_attackButton.SetActive(true);
		m_changeMagazineButton.SetActive(true);
		StartCoroutine(ShowGuideHideButton());
	}
	
	//隐身
	private IEnumerator ShowGuideHideButton()
	{
		yield return new WaitForSeconds(3f);
		
		Time.timeScale = 0;
		m_guidePanel.SetActive(true);
		m_guideHideButton.SetActive(true);
		
	}
	
	public void ClickGuideHideButton()
	{
		Time.timeScale = 1;
		m_guideHideButton.SetActive(false);
		m_guidePanel.SetActive(false);
		m_hideButton.SetActive(true);
		Hide();
	}
	
	//出现箭头
	public void ShowGuideArrow()
	{
		// Shows the right arrow when the current move point is 0, otherwise the left arrow, and
		// pauses until it is clicked.
		int nNeedMovePointNum = PlayerMovementsF.instance.GetCurrentPointNum();
		int nMovePointArrLength = PlayerMovementsF.instance.GetDestionArrLength();;
		
		m_guidePanel.SetActive(true);
		if (nNeedMovePointNum == 0) {
			m_guideRightArrow.SetActive(true);
		} else {
			m_guideLeftArrow.SetActive(true);
		}
		Time.timeScale = 0;
	}
	
	public void ClickGuideLeftArrow()
	{
		Time.timeScale = 1;
		m_guideLeftArrow.SetActive(false);
		m_guidePanel.SetActive(false);
		// Re-shows the right arrow and reveals pause and level before moving left, then queues the
		// health step.
		ShowArrow(ArrowDirection.left);
		m_pauseButton.SetActive(true);
		m_level.SetActive(true);
		
		MoveToLeft();
		
		StartCoroutine(ShowGuideHealthPack());
	}
	
	public void ClickGuideRightArrow()
	{
		Time.timeScale = 1;
		m_guideRightArrow.SetActive(false);
		m_guidePanel.SetActive(false);
		// Re-shows the left arrow, moves right, and queues the health step.
		ShowArrow(ArrowDirection.right);
		MoveToRight();
		
		StartCoroutine(ShowGuideHealthPack());
	}
	
	//出现生命值回血包
	private IEnumerator ShowGuideHealthPack()
	{
		yield return new WaitForSeconds(3f);
		
		// Health above 20% is cut down to exactly 20% before the heal prompt. With a start of 100
		// and a current of 80, 60 damage leaves 20.
		float currentHealthPoint = PlayerHealth.instance.GetCurrentHealthPoint();
		float startHealthPoint = PlayerHealth.instance.GetStartHealthHealthPoint();
		float rate = currentHealthPoint / startHealthPoint;
		if (rate > 0.2f) {
			PlayerHealth.instance.TakeDamage(currentHealthPoint - startHealthPoint * 0.2f);
		}
		
		
		Time.timeScale = 0;
		m_guidePanel.SetActive(true);
		m_guideHealthButton.SetActive(true);
	}
	
	public void ClickGuideHealthPack()
	{
		Time.timeScale = 1;
		m_guideHealthButton.SetActive(false);
		m_guidePanel.SetActive(false);
		// The guide always places the health pack in slot 0.
		m_healthPack.transform.localPosition = m_propPos[0];
		m_healthPack.SetActive(true);
		AddBlood();
		
		StartCoroutine(ShowGuideRocket());
	}
	
	//火箭炮
	private IEnumerator ShowGuideRocket()
	{
		yield return new WaitForSeconds(3f);
		
		m_guideRocketButton.SetActive(true);
		m_guidePanel.SetActive(true);
		Time.timeScale = 0;
	}
	
	public void ClickGuideRocket()
	{
		
		Time.timeScale = 1;
		m_guideRocketButton.SetActive(false);
		m_guidePanel.SetActive(false);
		
		m_rocket.SetActive(true);
		// The guide places the rocket in slot 1 and launches it at once.
		m_rocket.transform.localPosition = m_propPos[1];
		LaunchRocket();
	}
	
	public void SetResurrection(bool state)
	{
		// Opening shows the revival cost, pauses the game and starts the first revive phase with
		// fresh timers. Closing resumes time and stops both phases.
		if (state) {
			m_reviveMoneyLabel.GetComponent<UILabel>().text = PlayerHealth.instance.GetCurrentResurrectionMoney().ToString();
			Time.timeScale = 0;
			
			m_isStartTimeAdjustReviveScale = true;
			m_timerRevive = 0;
			m_lastFrameTime = 0;
		} else {
			Time.timeScale = 1;
			m_isStartTimeAdjustReviveScale = false;
			m_isStartReviveCountDown = false;
			m_lastFrameTime = 0;
		}
			
		m_resurrectionPanel.SetActive(state);
	}
	
	public void ClickResurrectinoCure()
	{
		// Forwards the revive request to PlayerHealth.
		PlayerHealth.instance.Resurrection();
	}
	
	public void ClickRecommendWeapon()
	{
		AudioListener.volume = PlayerState.playerState.Volume;
		// Marks the recommended gun choice and returns to scene 0.
		PlayerState.playerState.Is_RecommendGun = true;
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Shows the damager num.
	/// </summary>
	/// <param name='Num'>
	/// Number.
	/// </param>
	/// <param name='_IsCriticalDamager'>
	/// _ is critical damager.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	public void ShowDamagerNum (int Num,bool _IsCriticalDamager,Vector3 pos) {
		// Colour and number are set on the template before cloning so the clone inherits them.
		// Critical hits pick between two high jumps at 50% each; normal hits pick one of four
		// jumps, each with a 25% range of the roll.
		if(_IsCriticalDamager){
			DamagerNumLabel.color = Color.red;
		}else{
			DamagerNumLabel.color = Color.white;
		}
		DamagerNumLabel.text = Num.ToString();
		DamagerNumClone = (GameObject)Instantiate(DamagerNumObj.gameObject);
		DamagerNumClone.transform.parent = DamagerNumObj.transform.parent;
		DamagerNumClone.transform.localScale = new Vector3(1,1,1);
		DamagerNumClone.transform.position = pos;
		DamagerNumClone.SetActive(true);
		if(_IsCriticalDamager){
			i_random = Random.Range(0.0f,1.0f);
			if(i_random >= 0.5f){
				DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampRH");
			}else{
				DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampLH");
			}
		}else{
			i_random = Random.Range(0.0f,1.0f);
			if(i_random >= 0.75f){
				DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampRH");
			}else if(0.5f <= i_random && i_random < 0.75f){
				DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampLH");
			}else if(0.25f <= i_random && i_random < 0.5f){
				DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampRL");
			}else if(0f <= i_random && i_random < 0.25f){
				DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampLL");
			}
		}
		// Each clone is removed one second after it appears.
		Destroy(DamagerNumClone,1.0f);
	}
	
	public void SetRewardGunPanel(bool state)
	{
		// Shows or hides the reward weapon panel.
		m_rewardGunPanel.SetActive(state);
	}
	
	#region 复活窗口中点击的购买资金按钮
	//购买游戏钞票
	public void CloseBuyWarFundPanel()
	{
		// Closing goes through SetBuyWarFundPanel(false), which also decides whether to revive.
		SetBuyWarFundPanel(false);
	}	
		
	
	public void SetBuyWarFundPanel(bool state)
	{
		// Opening freezes both revive phases. Closing revives at once if fight money covers the
		// cost; otherwise the countdown resumes with a new baseline but keeps its elapsed
		// m_timerRevive.
		m_buyWarFund.SetActive(state);
		if (state) {
			m_isStartTimeAdjustReviveScale = false;
			m_isStartReviveCountDown = false;
		} else {
			int nCureMoney = PlayerHealth.instance.GetCurrentResurrectionMoney();
			if (nCureMoney <= PlayerState.playerState.FightMoneyNum) {
				PlayerHealth.instance.Resurrection();
			} else {
				m_isStartReviveCountDown = true;
				m_lastFrameTime = 0;
			}
		}
	}
	
	public void BuyWarFund1()
	{
		// Each purchase button passes its own fixed code to the payment call on Android; other
		// platforms do nothing.
		if (Application.platform == RuntimePlatform.Android) {
			PaymentSDK.getInstance.doCharge(4);
		}
	}
	
	public void BuyWarFund2()
	{
		if (Application.platform == RuntimePlatform.Android) {
			PaymentSDK.getInstance.doCharge(5);
		}
	}
	
	public void BuyWarFund3()
	{
		if (Application.platform == RuntimePlatform.Android) {
			PaymentSDK.getInstance.doCharge(6);
		}
	}
	
	public void Share()
	{
		// Forwards the share action to JiFei.instance.
		JiFei.instance.Share();
	}
	public void Rate()
	{
		JiFei.instance.Rate();
	}
	#endregion
}
