/*
 * Selects a level. Each scene button opens the confirm panel and stores build index 1, 2 or 3, and
 * StartScene loads that index. On Android, Escape or Home quits the application.
 */
using UnityEngine;

public class UISelect : MonoBehaviour {
	public GameObject m_confirmPanel;
	int m_currentSceneNum;
	
	void Update () {
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Home)){
				Application.Quit();
			}
		}
	}
	public void CloseConfirmPanel(){
		m_confirmPanel.SetActive(false);
	}
	
	
	public void FirstScene(){
		m_confirmPanel.SetActive(true);
		
		m_currentSceneNum = 1;
	}
	
	public void SecondScene(){
		m_confirmPanel.SetActive(true);
		m_currentSceneNum = 2;
	}


	public void ThirdScene(){
		m_confirmPanel.SetActive(true);
		m_currentSceneNum = 3;
	}
	
	public void StartScene(){
		// Loads by build index, whereas GameManager loads by scene name.
		Application.LoadLevel(m_currentSceneNum);
	}
}
