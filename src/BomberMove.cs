/*
 * Moves a bomber along a spline over m_allTime seconds and blends its rotation between consecutive
 * spline point transforms. At each point it passes, it drops a missile pointed straight down. It
 * destroys itself when the time runs out.
 */
using UnityEngine;

public class BomberMove : MonoBehaviour {

	SplineController m_spline;

	public float m_allTime;
	
	private float m_currentTime;

	public Transform[] m_splinePoints;

	int m_currentPointNum;
	float m_timer;
	float m_phaseTime;//阶段时间
	
	public GameObject m_missile;
	void Start () {
		m_spline = GetComponent<SplineController>();
    	m_spline.Setup (true);
    	m_currentTime = 0;
    	// Each segment gets an equal share of normalised time; with 5 points that is 1/(5-1) =
    	// 0.25.
    	m_phaseTime = 1.0f /( m_splinePoints.Length-1);
    	
    	Destroy(gameObject,m_allTime);
	}

	void Update () {
		// Normalised progress, reaching 1 after m_allTime seconds.
		m_currentTime += Time.deltaTime/m_allTime;

        transform.position = m_spline.getPointAtTime (m_currentTime);

        //朝向转动
        m_timer += Time.deltaTime/m_allTime;
        if(m_currentPointNum<m_splinePoints.Length-1){
        	transform.rotation = Quaternion.Lerp(m_splinePoints[m_currentPointNum].rotation,m_splinePoints[m_currentPointNum+1].rotation,m_timer/m_phaseTime);
		
        }
        // At each segment boundary the index advances and a missile spawns at the point just
        // reached.
        if(m_timer>=m_phaseTime){
        	m_timer = 0;
        	m_currentPointNum++;
        	
        	GameObject missile = Instantiate(m_missile) as GameObject;
        	missile.transform.position = m_splinePoints[m_currentPointNum].position;
        	missile.transform.forward = -Vector3.up;
        }
	}
}
