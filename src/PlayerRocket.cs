/*
 * A rocket that flies straight once Move is called and explodes on the first trigger that is not
 * the player or an ally. It then damages every enemy, enemy robot and enemy drone whose position
 * lies within m_radius, and destroys itself on impact, or after ten seconds in any case.
 */
using UnityEngine;

public class PlayerRocket : MonoBehaviour
{
    [Tooltip("移动速度")]
    public float m_speed;
    [Tooltip("爆炸伤害")]
    public float m_damage = 1000;
    [Tooltip("爆炸威力")]
    public float m_power;
    [Tooltip("爆炸半径")]
    public float m_radius;
    public bool m_isByPlayer;//是否由player手投未爆炸弹造成（控制是否会对友军伤害）

    public GameObject m_explodEffect;               //爆炸特效预制对象
    bool m_isMove;
    bool m_isExplode;                               //是否已爆炸
    public GameObject m_explodeAudio;
    // Use this for initialization
    void Start()
    {
        // Lifetime cap of ten seconds, whether launched or not.
        Destroy(gameObject, 10);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isMove)
        {
            // Moves along its own forward axis at m_speed units per second.
            transform.Translate(transform.forward * Time.deltaTime * m_speed, Space.World);
        }   
        
    }

    void OnTriggerEnter(Collider other)
    {

        // Hits on any part of the player, a mercenary or a mercenary robot are ignored by checking
        // the tag of the collider's root object.
        if (other.collider.transform.root.CompareTag("Player") || other.collider.transform.root.CompareTag("mercenary") || other.collider.transform.root.CompareTag("MercenaryRobot"))
        {
            return;
        }
        if (m_isExplode)
        {
            return;
        }
        m_isExplode = true;

        GameObject objAudio = Instantiate(m_explodeAudio) as GameObject;
        objAudio.transform.position = this.transform.position;


        GameObject particle = Instantiate(m_explodEffect) as GameObject;
        particle.transform.position = this.transform.position;
        particle.SetActive(true);

        DetectiveDistance();
        Destroy(gameObject);

    }

    void DetectiveDistance()
    {

        GameObject[] enemyArr = GameObject.FindGameObjectsWithTag("enemy");
        if (enemyArr.Length > 0)
        {
            for (int i = 0; i < enemyArr.Length; i++)
            {
                // Strict distance test from the rocket to the object's position: an enemy exactly
                // m_radius away is not hit.
                if (Vector3.Distance(this.transform.position, enemyArr[i].transform.position) < m_radius)
                {
                    enemyArr[i].GetComponent<EnemyHealth>().ExplodeDamge(m_damage,m_power,this.transform.position,m_radius);
                }
            }
        }

        GameObject[] enemyRobotArr = GameObject.FindGameObjectsWithTag("EnemyRobot");
        if (enemyRobotArr != null)
        {
            for (int i = 0; i < enemyRobotArr.Length; i++)
            {
                if (Vector3.Distance(this.transform.position, enemyRobotArr[i].transform.position) < m_radius)
                {
                    // Robots and drones receive m_isByPlayer; soldiers get power, position and
                    // radius instead.
                    enemyRobotArr[i].GetComponent<EnemyRobotHealth>().TakeDamage(m_damage,m_isByPlayer);
                }
            }
        }
        //引爆无人机
        GameObject[] unmannedPlaneArr = GameObject.FindGameObjectsWithTag("EnemyUnmannedPlane");
        if (unmannedPlaneArr != null)
        {
            for (int i = 0; i < unmannedPlaneArr.Length; i++)
            {
                if (Vector3.Distance(this.transform.position, unmannedPlaneArr[i].transform.position) < m_radius)
                {                 
                    unmannedPlaneArr[i].GetComponent<EnemyUnmannedPlaneHealth>().Exploode(m_damage, m_power, this.transform.position, m_radius, m_isByPlayer);
                }
            }
        }

    }

    //发射导弹开始移动
    public void Move()
    {
        m_isMove = true;
    }
    public void Destruction()
    {
        Destroy(gameObject);
    }
}
