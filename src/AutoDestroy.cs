/*
 * Destroys its GameObject m_time seconds after Start; Update does nothing.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	[Tooltip("销毁时间")]
	public float m_time;

	void Start()
	{
		Destroy(gameObject, m_time);
	}
	
	void Update()
	{
	
	}
}
