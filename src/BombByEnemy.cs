/*
 * Flies a bomb from its position toward endPos along a downward-bending arc, then spawns
 * bombEffect and destroys itself. It explodes either on arrival or m_readyExplodeTime seconds
 * after touching any trigger. Set startPos and endPos before calling startMove, which measures the
 * throw length and starts bombMove. Touching a trigger clears move, so the flight loop ends.
 */
using System.Collections;
using UnityEngine;

public class BombByEnemy : MonoBehaviour
{
    /// <summary>
    /// Points at whichever copy ran Start last.
    /// </summary>
    public static BombByEnemy instance;
	
    public GameObject bombEffect;
    public Vector3 startPos;
    public Vector3 endPos;
	
    private float distance;
    public float m_readyExplodeTime;
	
    public  float speed = 12;
		
    bool move = true;

    void Start()
    {
        instance = this;
    }

    public void startMove()
    {
        distance = Vector3.Distance(startPos, endPos);
        StartCoroutine("bombMove");
    }

    public System.Collections.IEnumerator bombMove()
    {
        while (move)
        {
            Vector3 targetPos = endPos;
            transform.LookAt(targetPos);
            // The upward tilt shrinks with the share of the throw left. Halfway through a 10-unit
            // throw, 5/10*45 = 22.5 degrees nose-up; near the end it is about 0, so the path
            // curves down. The tilt is capped at 42 degrees.
            float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distance) * 45;
            transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42, 42), 0, 0);
            float currentDist = Vector3.Distance(transform.position, endPos);

            if (currentDist < 0.5f)
            {
                move = false;
                GameObject bombeffect = (GameObject)Instantiate(bombEffect);
                bombeffect.transform.position = transform.position;
                bombeffect.SetActive(true);
                Destroy(gameObject);
            }
            // The step is capped at the remaining distance so the bomb does not pass endPos.
            transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
            yield return null;
        }
    }

    /// <summary>
    /// Because this returns IEnumerator, Unity runs it as a coroutine, so the wait delays the
    /// explosion while the bomb stays put.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider other)
    {
        move = false;
		yield return new WaitForSeconds(m_readyExplodeTime);
		
        GameObject bombeffect = (GameObject)Instantiate(bombEffect);
        bombeffect.transform.position = transform.position;
        bombeffect.SetActive(true);
		Destroy(gameObject);
    }
}
