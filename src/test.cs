using UnityEngine;
using System.Collections;

public class test : MonoBehaviour {

	private Animation m_anim;

	// Use this for initialization
	void Start () {
		StartCoroutine ("te");
	}

	// Update is called once per frame
	void Update () {
	
	}

	private Transform tran;
	IEnumerator te()
	{
		yield return new WaitForSeconds(2);
	}
}
