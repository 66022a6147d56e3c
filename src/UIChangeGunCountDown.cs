/*
 * Runs the gun-change countdown. StartCountDown blocks switching through PlayerShootF and shows
 * the widgets. Update then hides both crosshairs, shows the seconds left and a filling sprite, and
 * allows switching again when the timer reaches zero.
 */
using UnityEngine;

public class UIChangeGunCountDown : MonoBehaviour {
	public UISprite m_countDownSprite;
	public UILabel m_text;
	public GameObject m_cross;
	public GameObject m_shootCross;
	
	float m_timer;
	
	public float m_coolDownTime = 0.5f;
	bool m_isCountDown = false;
	
	public static UIChangeGunCountDown instance;
	
	void Start () {
		instance = this;
	}
	void Update(){
		if(m_isCountDown){
			m_shootCross.SetActive(false);
			m_cross.SetActive(false);
			m_timer -= Time.deltaTime;
			
			if(m_timer<=0){
				PlayerShootF.instance.m_isChangeGunCoolDown = true;
				m_isCountDown = false;
				
				m_countDownSprite.enabled = false;
				m_text.enabled = false;
			}
			
			
			m_text.GetComponent<UILabel>().text = m_timer.ToString("F1");
			// With the 0.5 default, 0.2 seconds left gives a fill of (0.5-0.2)/0.5 = 0.6.
			m_countDownSprite.GetComponent<UISprite>().fillAmount = (m_coolDownTime-m_timer)/m_coolDownTime;
		}
	}
	public void StartCountDown(){
		PlayerShootF.instance.m_isChangeGunCoolDown = false;
		m_timer = m_coolDownTime;
		m_isCountDown = true;
		m_countDownSprite.enabled = true;
		m_text.enabled = true;
	}
}
