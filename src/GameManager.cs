/*
 * Keeps one instance alive across scene loads and loads scenes named "Scene" plus a number,
 * advancing that number in endless mode.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public SceneMode m_sceneMode;
	public int m_currentSelectedSceneNum;
	private int m_allSceneNum = 5;

	public static GameManager instance;
	void Start () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
	
	}
	public void StartEndLessScene(){
		print ("载入Scene"+m_currentSelectedSceneNum);
		Application.LoadLevel("Scene"+m_currentSelectedSceneNum);
	}
	public void LoadNextScene(){
		// With m_allSceneNum at 5 the highest number reached is 4; past that, or in other modes,
		// it only prints the victory message.
		if(m_sceneMode==SceneMode.Endless&&m_currentSelectedSceneNum<(m_allSceneNum-1)){
			m_currentSelectedSceneNum++;
			StartEndLessScene();
		}else{
			print ("无尽关卡胜利");
		}
	}
}
