using UnityEngine;

public class EnemyTankMove : MonoBehaviour
{

    private bool m_isMove;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}//end
