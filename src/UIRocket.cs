/*
 * Shows the rocket count and cooldown fill. Outside the guide the stored count is capped at 3 for
 * display; in the guide the count comes from PlayerShootF. Update fills the sprite while rockets
 * are cooling and marks them ready after m_rocketCDTime.
 */
using UnityEngine;

public class UIRocket : MonoBehaviour {
	public float m_rocketCDTime;
	public UISprite m_rocketSprite;
	public UILabel m_rocketNumLabel;
	float m_timer;
	
	public static UIRocket instance;
	void Start () {
		instance = this;
		if(!SceneManager.Instance.m_isGuide){
			if(PlayerState.playerState.RocketNum>=3)
			{
				SetRocketNum(3);
			}else {
				SetRocketNum(PlayerState.playerState.RocketNum);
			}
		}else{
			SetRocketNum(PlayerShootF.instance.m_rocketNum);
		}
	}
	
	void Update(){
		if(PlayerShootF.instance!=null){
			//冷却
			if(!PlayerShootF.instance.m_isRocketCoolDown){
				m_timer += Time.deltaTime;
				RocketCD();
			}
			
			if(m_timer>=m_rocketCDTime){
				PlayerShootF.instance.m_isRocketCoolDown = true;
				m_timer = 0;
			}
			
		}
	}
	void RocketCD(){
		// Fill runs from 0 to 1 across the cooldown.
		m_rocketSprite.fillAmount = m_timer/m_rocketCDTime;
	}
	
	public void SetRocketNum(int num){
		m_rocketNumLabel.text = num.ToString();
	}
}
