/*
 * Fills a cooldown sprite for the concentrate ability while PlayerShootF reports it cooling, and
 * marks it ready after m_concentrateCDTime seconds. It also sets the ability's count label.
 */
using UnityEngine;

public class UIConcentrate : MonoBehaviour {
	public float m_concentrateCDTime;
	public UISprite m_concentrateSprite;
	float m_timer;

	public UILabel m_concentrateNumLabel;
	
	public static UIConcentrate instance;
	void Start () {
		instance = this;
		m_timer = 0;
	}
	void Update () {
		if(PlayerShootF.instance!=null){
			if(!PlayerShootF.instance.m_isConcentrateCoolDown){
				m_timer += Time.deltaTime;
				ConcentrateCD();
			}
			
			// The timer resets once the cooldown completes, so the next use starts from an empty
			// sprite.
			if(m_timer>=m_concentrateCDTime){
				PlayerShootF.instance.m_isConcentrateCoolDown = true;
				m_timer = 0;
			}
		}
	}
	void ConcentrateCD(){
		m_concentrateSprite.fillAmount = m_timer/m_concentrateCDTime;
	}
	public void SetConcentrateNum(string num){
		m_concentrateNumLabel.text = num;
	}
}
