/*
 * Moves the object along a spline parameter that wraps from 1 to 0 and splits that cycle into
 * equal phases, one per waypoint Transform. Each phase lerps rotation from one waypoint to the
 * next, wrapping from last to first.
 */
using UnityEngine;

public class Move : MonoBehaviour {
		
	public SplineController m_spline;
	public float m_curTime;
	public float m_speed;
	public float m_phaseTime;
	public int m_currentNum;
	public float m_timer;
	public Transform[] m_transfroms;
	
	void Start () {
		m_curTime=0;
		m_spline.Setup(true);
		m_currentNum=0;
		m_transfroms=gameObject.GetComponent<SplineController>().mTransforms;
		// Four waypoints give phases of 0.25; the timer keeps its overshoot into the next phase.
		m_phaseTime=1.0f/(m_transfroms.Length);
		m_timer=0;
	}

	void Update () {
		m_curTime += Time.deltaTime * m_speed;
		m_timer += Time.deltaTime * m_speed;
		transform.position = m_spline.getPoint( m_curTime);
		
		if(m_curTime>=1)m_curTime-=1;
		if(m_timer>=m_phaseTime){
			m_timer-=m_phaseTime;
			m_currentNum++;
			if(m_currentNum>m_transfroms.Length-1)m_currentNum=0;
		}
		if(m_currentNum!=m_transfroms.Length-1){
			transform.rotation = Quaternion.Lerp(m_transfroms[m_currentNum].rotation,
				m_transfroms[m_currentNum+1].rotation,m_timer/m_phaseTime);
		}
		else{
				transform.rotation = Quaternion.Lerp(m_transfroms[m_transfroms.Length-1].rotation,
				m_transfroms[0].rotation,m_timer/m_phaseTime);
		}
			
	}
}
