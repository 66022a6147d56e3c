/*
 * Deactivates its GameObject once m_time seconds of frame time have built up.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour
{
    [Tooltip("过多久隐藏时间")]
	public  float m_time;
	
	private float m_timer;
	
	void Start()
	{
		m_timer = 0f;
	}

	void Update()
	{
		m_timer += Time.deltaTime;
		if(m_timer >= m_time)
		{
			// Resetting here matters because Start does not run again when the object is
			// reactivated.
			m_timer = 0f;
			gameObject.SetActive(false);
		}
	}
}
