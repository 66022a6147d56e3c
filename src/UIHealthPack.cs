/*
 * Shows the health-pack count and cooldown fill. Outside the guide it shows the stored count
 * capped at 3; in the guide it shows the count held by PlayerHealth. Update fills the sprite while
 * PlayerHealth reports cooling and marks it ready after m_healthPackCDTime.
 */
using UnityEngine;

public class UIHealthPack : MonoBehaviour {

	public float m_healthPackCDTime;
	public UISprite m_healthSprite;
	float m_timer;
	
	public UILabel m_healthNumLabel;
		
	public static UIHealthPack instance;
	void Start () {
		instance = this;
		
		m_timer = 0;
		if(!SceneManager.Instance.m_isGuide){
			if(PlayerState.playerState.MedicineNum>=3){
				SetHealthPackNum("3");
			}else{
				SetHealthPackNum(PlayerState.playerState.MedicineNum.ToString());
			}
		}else{
			SetHealthPackNum(PlayerHealth.instance.m_healthPackNum.ToString());
		}
		
	}
	
	void Update(){
		if(PlayerHealth.instance!=null){
			if(!PlayerHealth.instance.m_isHealthPackCoolDown){
				m_timer += Time.deltaTime;
				HealthPackCD();
			}
			// Resetting to zero lets the next cooldown start from an empty sprite.
			if(m_timer>=m_healthPackCDTime){
				PlayerHealth.instance.m_isHealthPackCoolDown = true;
				m_timer = 0;
			}
		}
	}
	void HealthPackCD(){
		m_healthSprite.fillAmount = m_timer/m_healthPackCDTime;
	}
	
	public void SetHealthPackNum(string num){
		m_healthNumLabel.text = num;
	}
}
