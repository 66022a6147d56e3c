/*
 * Spawns the object described by a start point after a delay, beginning with m_firstObject at no
 * delay, and attaches ActionMove with that start point. GenerateNextObject is public, so other
 * code can chain later spawns through instance.
 */
using UnityEngine;
using System.Collections;

public class ActionManager : MonoBehaviour {
	
	public Transform m_firstObject;
	
	public GameObject[] m_human;
	
	
	public static ActionManager instance;
	// Use this for initialization
	void Start ()
	{
		instance = this;
		
		StartCoroutine(GenerateNextObject(0.0f,m_firstObject));
		

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public IEnumerator GenerateNextObject(float time,Transform nextObject)
	{
		yield return new WaitForSeconds(time);

		ActionStartPointInfo start = nextObject.GetComponent<ActionStartPointInfo>();
		if(start.m_objectType == ObjectType.Man)
		{
			Transform p1 = nextObject.FindChild("p1");
			
			// The integer value of m_humanType indexes m_human, so the array order must match that
			// type.
			GameObject man = Instantiate(m_human[(int)start.m_humanType],p1.position,p1.rotation) as GameObject;
			man.AddComponent<ActionMove>();
			man.GetComponent<ActionMove>().SetInfo(nextObject);
			man.SetActive(true);
			// Makes every rigidbody in the clone kinematic and every collider a trigger.
			EndRagdoll(man);
		}
		else //机关人
		{
			// This branch activates the object the start point holds instead of cloning one.
			start.m_iObject.SetActive(true);
			start.m_iObject.AddComponent<ActionMove>();
			start.m_iObject.GetComponent<ActionMove>().SetInfo(nextObject);
		}
	}
	
	
	void EndRagdoll(GameObject man)
	{
		Transform [] models = man.GetComponentsInChildren<Transform>();
		foreach(Transform t in models)
			{
				if(t.rigidbody)
				{	
					t.rigidbody.isKinematic = true;	
				}
				if(t.collider)
				{
					t.collider.isTrigger = true;
				}
				
					
			}
		
	}
}
