/*
 * Turns an animated character into a ragdoll on demand. Start freezes every body in the hierarchy.
 * Once m_isAddForce is set, Update disables the Animator, unfreezes the bodies and pushes m_body
 * by m_v.
 */
using UnityEngine;

public class femaleTest : MonoBehaviour {

	public Rigidbody m_body;
	public float m_force;
	public Vector3 m_v;
	
	// Use this for initialization
	void Start () {
		EndRagdoll();
	}
	// Update is called once per frame
	public bool m_isAddForce = false;
	
	void Update () {
		if (m_isAddForce)
		{
			GetComponent<Animator>().enabled = false;
			// The flag is cleared before acting, so one set flag triggers a single switch.
			m_isAddForce = false;
			StartRagdoll();
            AddForce();
		}
	}
	
	
	void EndRagdoll()
	{
		var ts = GetComponentsInChildren<Transform>();
		foreach (var item in ts) {
			if (item.rigidbody)
			{
				item.rigidbody.isKinematic = true ;
			}
			if (item.collider)
			{
				item.collider.isTrigger = true ;
			}
		}
	}
	void StartRagdoll()
	{	
		
		var ts = GetComponentsInChildren<Transform>();
		foreach (var item in ts) {
			if (item.rigidbody)
			{
				item.rigidbody.isKinematic = false ;
			}
			if (item.collider)
			{
				item.collider.isTrigger = false ;
			}
		}
	}
	void AddForce()
	{
        // Uses the default ForceMode.Force, applied once.
        m_body.AddForce(m_v);
	}
}
