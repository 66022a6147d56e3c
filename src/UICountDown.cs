/*
 * Shows the magazine-change countdown. StartCountDown reads the duration from PlayerShootF. Update
 * then hides both crosshairs, counts down, updates the label and fill, and hides the widgets when
 * time runs out.
 */
using UnityEngine;

public class UICountDown : MonoBehaviour {
	public UISprite m_countDownSprite;
	public UILabel m_text;
	public GameObject m_cross;
	public GameObject m_crossShot;
	float m_timer;
	float m_changeMagazineTime;
	bool m_isCountDown = false;
	
	public static UICountDown instance;
	void Start () {
		instance = this;
	}
	void Update(){
		if(m_isCountDown){
			m_cross.SetActive(false);
			m_crossShot.SetActive(false);
			m_timer -= Time.deltaTime;
			
			if(m_timer<=0){
				m_isCountDown = false;
				
				m_countDownSprite.enabled = false;
				m_text.enabled = false;
			}
			m_text.text = m_timer.ToString("F1");
			// Fill is the elapsed fraction; a 2 second reload with 0.5 left gives (2-0.5)/2 =
			// 0.75.
			m_countDownSprite.fillAmount = (m_changeMagazineTime-m_timer)/m_changeMagazineTime;
		}
	}
	public void StartCountDown(){
		m_timer = PlayerShootF.instance.GetChangeMagazineTime();
		m_changeMagazineTime = PlayerShootF.instance.GetChangeMagazineTime();
		m_isCountDown = true;
		
		m_countDownSprite.enabled = true;
		m_text.enabled = true;
	}
}
