/*
 * Shows the bomb count, capped at 3 for display, and fills a cooldown sprite while PlayerShootF
 * reports the bomb not cooled down. When the timer reaches m_bombCDTime it marks the cooldown done
 * and resets.
 */
using UnityEngine;

public class UIBomb : MonoBehaviour {
	public float m_bombCDTime;
	public UISprite m_bombSprite;
	public UILabel m_bombNumLabel;
	float m_timer;
	
	public static UIBomb instance;
	void Start () {
		instance = this;
		
		if(PlayerState.playerState.BombNum>=3)
		{
			SetBombNum(3);
		}else {
			SetBombNum(PlayerState.playerState.BombNum);
		}
		
	}

	void Update(){
		if(PlayerShootF.instance!=null){
			//冷却
			if(!PlayerShootF.instance.m_isBombCoolDown){
				m_timer += Time.deltaTime;
				BombCD();
			}
			
			if(m_timer>=m_bombCDTime){
				PlayerShootF.instance.m_isBombCoolDown = true;
				m_timer = 0;
			}
			
		}
	}
	void BombCD(){
		// Fill runs from 0 to 1 across the cooldown.
		m_bombSprite.fillAmount = m_timer/m_bombCDTime;
	}
	
	public void SetBombNum(int num){
		m_bombNumLabel.text = num.ToString();
	}
}
