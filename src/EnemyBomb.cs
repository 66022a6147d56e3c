/*
 * Flies a missile from its position to m_endPos along a curving path, then detonates it after a
 * two-second warning. Move needs m_startPos and m_endPos set first, because the total distance
 * between them shapes the arc. Detonation starts on arrival or on touching anything whose root is
 * not tagged as an enemy type, and m_isMove keeps it from starting again once armed. Explode then
 * damages the player and allies inside m_radius, spawns the sound and effect, and removes the
 * missile.
 */
using UnityEngine;
using System.Collections;

public class EnemyBomb : MonoBehaviour  //导弹爆炸
{
    public GameObject m_bombEffect;     // 炸弹爆炸效果
    public Vector3 m_startPos;
    public Vector3 m_endPos;
    [Tooltip("爆炸半径")]
    public float m_radius;
    private float m_distance;
    public GameObject m_explodeAudio;
    public AudioSource m_readyToExplodeAudio;
    public float m_speed = 12.0f;
    private bool m_isMove = true;

    public void Move()
    {
        m_distance = Vector3.Distance(m_startPos, m_endPos);
        StartCoroutine(BombMove());
    }

    IEnumerator BombMove()
    {
        while (m_isMove)
        {
            Vector3 targetPos = m_endPos;
            transform.LookAt(targetPos);
            //目标在上方时，计算目标物体与视线的角度
            float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / m_distance) * 45;
            // A negative rotation about x tilts the nose upward from the straight line that LookAt
            // set.
            transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42f, 42f), 0, 0);
            float currentDist = Vector3.Distance(transform.position, m_endPos);
            if (currentDist < 0.5f)
            {
                m_isMove = false;
                StartCoroutine(Explode());
            }
            // Capping the step at the remaining distance keeps the missile from overshooting
            // m_endPos on a slow frame.
            transform.Translate(Vector3.forward * Mathf.Min(m_speed * Time.deltaTime, currentDist));
            yield return null;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!m_isMove || other.collider.transform.root.CompareTag("enemy") || other.collider.transform.root.CompareTag("EnemyRobot") || other.collider.transform.root.CompareTag("EnemyUnmannedPlane"))
        {
            return;
        }
        StartCoroutine(Explode());
    }


    IEnumerator Explode()
    {
        m_readyToExplodeAudio.Play();
        FightUIManager.instance.ShowBombCircle(transform.position);
        m_isMove = false;
        // Damage and the effect come two seconds after the warning sound and ground circle appear.
        yield return new WaitForSeconds(2.0f);
        GameObject explodeAudio = Instantiate(m_explodeAudio) as GameObject;
        explodeAudio.transform.position = transform.position;
        DetectiveDistance();
        GameObject bombeffect = (GameObject)Instantiate(m_bombEffect);
        bombeffect.transform.position = transform.position;
        bombeffect.SetActive(true);
        Destroy(this.gameObject);
    }

    void DetectiveDistance()                                                    // 检测玩家以及队友是否在爆炸范围之内
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            if (Vector3.Distance(transform.position, player.transform.position) < m_radius)
            {
                // Player damage is 20% of PlayerHealth.instance's starting health, e.g. 100 for a
                // starting health of 500. It applies only inside the strict radius.
                player.GetComponent<PlayerHealth>().TakeDamage(PlayerHealth.instance.m_startingHealth * 0.2f);   //导弹20%伤害
            }
        }

        GameObject[] mercenary = GameObject.FindGameObjectsWithTag("mercenary");
        if (mercenary.Length > 0)
        {
            for (int i = 0; i < mercenary.Length; i++)
            {
                if (Vector3.Distance(transform.position, mercenary[i].transform.position) < m_radius)
                {
                    float damage = mercenary[i].GetComponent<MercenaryHealth>().m_startingHealth * 0.2f;
                    // Each ally takes 20% of its own starting health, pushed along the reverse of
                    // its facing.
                    mercenary[i].GetComponent<MercenaryHealth>().TakeDamage(damage, -mercenary[i].transform.forward);
                }
            }
        }

        GameObject[] MercenaryRobot = GameObject.FindGameObjectsWithTag("MercenaryRobot");
        if (MercenaryRobot.Length > 0)
        {
            for (int i = 0; i < MercenaryRobot.Length; i++)
            {
                if (Vector3.Distance(transform.position, MercenaryRobot[i].transform.position) < m_radius)
                {
                    float damage = MercenaryRobot[i].GetComponent<MercenaryRobotHealth>().m_startHealth * 0.2f;
                    MercenaryRobot[i].GetComponent<MercenaryRobotHealth>().TakeDamage(damage);
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, m_radius);
    }
}
