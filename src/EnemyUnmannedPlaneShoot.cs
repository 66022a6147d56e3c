/*
 * Fires the plane's gun at whatever the move component holds in m_target. Update paces shots while
 * m_isShoot is on and toggles the muzzle flash and sound with it. Against the player, a body part
 * is rolled from cumulative rates built in Start, and ShootCaculate casts a scattered ray at it.
 * If that ray hits scenery, ShootFoot retries with straight rays at the feet. Any other target
 * gets one straight ray. Every ray skips layer 11, and damage goes to whichever player, mercenary,
 * robot or shelter component the ray actually hits, which need not be the target.
 */
using UnityEngine;

public class EnemyUnmannedPlaneShoot : MonoBehaviour
{
    /// <summary>
    /// Set and cleared by the move component's random actions, and cleared by the health component
    /// on death.
    /// </summary>
    public bool m_isShoot;//判断是否攻击

    Ray m_ray;                              // 射线
    RaycastHit m_rayHit;
    public Transform m_muzzle;
    public float m_damage;
    public float m_headShotDamage;
    public float m_offset;                  // 子弹偏移度
    public float m_timeBetweenTwoBullets = 0.2f;    // 两发子弹间的间隔
    int m_shotNum;                          // 计算射了多少发子弹，用于播放弹壳滑落音效，每三发弹壳滑落声效
    EnemyHitRate m_hitRate;                 // 击中各身体部位的概率组件
    public GameObject m_bulletHole;         // 射中时的弹痕
    public GameObject m_gunFire;            // 枪的火星
    public GameObject m_gunLine;            // 枪线
    public GameObject m_gunFireLine;
    public GameObject m_shotMetalParticle;      // 射中机器人的特效
    public GameObject m_shotShelterParticle;    // 射中掩体的特效

    public AudioSource m_gunSound;          // 枪的声音

    float m_timerTwoBullets;                // 每发子弹之间的间隔计时

    EnemyUnmannedPlaneMove m_move;
    Transform[] m_bodyPosition;             // 玩家各身体部位的位置

    float m_hitHeadRate;
    float m_hitLeftUpperArmRate;
    float m_hitRightUpperArmRate;
    float m_hitSpineRate;
    float m_hitLeftFootRate;
    float m_hitRightFootRate;
    /// <summary>
    /// Rays use ~(1 &lt;&lt; 11), a mask of every layer except this one, so shots pass through
    /// colliders on it.
    /// </summary>
    int m_leagueLayer = 11; //联盟层数

    void Start() {
        m_move = GetComponent<EnemyUnmannedPlaneMove>();
        int levelID = PlayerState.playerState.CurLevelID;
        if (levelID > 0) {
            // Scales only body-shot damage with the level: level 4 gives 1 + 4 * 0.05 = 1.2, so 10
            // becomes 12; m_headShotDamage stays unchanged.
            m_damage = m_damage * (1 + levelID * 0.05f);
        }

        m_hitRate = GetComponent<EnemyHitRate>();
        m_hitHeadRate = m_hitRate.m_hitHead;
        // Turns the per-part rates into running totals: head 0.1, arms 0.1 each, spine 0.4 and
        // feet 0.1 each give bounds of 0.1, 0.2, 0.3, 0.7, 0.8 and 0.9.
        m_hitLeftUpperArmRate = m_hitHeadRate + m_hitRate.m_hitLeftArm;
        m_hitRightUpperArmRate = m_hitLeftUpperArmRate + m_hitRate.m_hitRightArm;
        m_hitSpineRate = m_hitRightUpperArmRate + m_hitRate.m_hitSpine;
        m_hitLeftFootRate = m_hitSpineRate + m_hitRate.m_hitLeftFootRate;
        m_hitRightFootRate = m_hitLeftFootRate + m_hitRate.m_hitRightFootRate;
    }

    void Update() {
        m_timerTwoBullets += Time.deltaTime;
        // Fires on the first frame after the interval passes, so at 0.2 s the rate is about five
        // shots a second, depending on frame time.
        if (m_timerTwoBullets > m_timeBetweenTwoBullets && m_isShoot) {
            m_timerTwoBullets = 0f;
            Shoot();
        }
        // The muzzle flash stays on the whole time shooting is enabled, even between shots or with
        // no target; turning shooting off also stops the gun sound.
        if (m_isShoot && !m_gunFire.active) {
            m_gunFire.SetActive(true);
        } else if (!m_isShoot) {
            m_gunFire.SetActive(false);
            m_gunSound.Stop();
        }
    }


    void Shoot() {

        GameObject target = m_move.m_target;
        if (target == null) {
            return;
        }

        if (!m_gunSound.isPlaying) {
            m_gunSound.Play();
        }
        // 射击声效相关
        m_shotNum++;
        // Every third shot plays the shell-drop sound.
        if (m_shotNum % 3 == 0)
            StrayBulletAudioManager.instance.Play();

        // Turns the whole plane to face the target before aiming.
        transform.LookAt(new Vector3(target.transform.position.x,
                                     target.transform.position.y,
                                     target.transform.position.z));
        // 目标为player
        if (target.CompareTag("Player")) {
            // 玩家死亡停止射击
            if (target.GetComponent<PlayerMovementsF>() == null) {
                return;
            }
            m_bodyPosition = target.GetComponent<PlayerMovementsF>().m_bodyPosition;

            // 计算应该射击的身体部位
            float randomNum = UnityEngine.Random.value;
            ShootBodyPosition shootBodyPosition;
            // Rolls against the running totals. With the bounds above, a roll of 0.55 lands on
            // spine. A roll above the last total gives none, which casts no ray for this shot.
            if (randomNum > 0f && randomNum < m_hitHeadRate) {
                shootBodyPosition = ShootBodyPosition.head;
            } else if (randomNum > m_hitHeadRate && randomNum < m_hitLeftUpperArmRate) {
                shootBodyPosition = ShootBodyPosition.leftUpperArm;
            } else if (randomNum > m_hitLeftUpperArmRate && randomNum < m_hitRightUpperArmRate) {
                shootBodyPosition = ShootBodyPosition.rightUpperArm;
            } else if (randomNum > m_hitRightUpperArmRate && randomNum < m_hitSpineRate) {
                shootBodyPosition = ShootBodyPosition.spine;
            } else if (randomNum > m_hitSpineRate && randomNum < m_hitLeftFootRate) {
                shootBodyPosition = ShootBodyPosition.leftFoot;
            } else if (randomNum > m_hitLeftFootRate && randomNum < m_hitRightFootRate) {
                shootBodyPosition = ShootBodyPosition.rightFoot;
            } else {
                shootBodyPosition = ShootBodyPosition.none;
            }
            switch (shootBodyPosition) {
                case ShootBodyPosition.head:
                    // Head rolls use m_headShotDamage; every other part uses m_damage.
                    ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.head].position, m_headShotDamage);
                    break;

                case ShootBodyPosition.leftUpperArm:
                    ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.leftUpperArm].position, m_damage);
                    break;

                case ShootBodyPosition.rightUpperArm:
                    ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.rightUpperArm].position, m_damage);
                    break;

                case ShootBodyPosition.spine:
                    ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.spine].position, m_damage);
                    break;

                case ShootBodyPosition.leftFoot:
                    ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.leftFoot].position, m_damage);
                    break;

                case ShootBodyPosition.rightFoot:
                    ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.rightFoot].position, m_damage);
                    break;
                default:
                    break;
            }
        } else {          // 目标不是player

            // Non-player targets get an unscattered ray aimed straight at their transform
            // position.
            m_ray = new Ray(m_muzzle.position, target.transform.position - m_muzzle.position);
            if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer))) {
                // Here the gun line is drawn for any hit, scenery included.
                ShowGunLine(m_rayHit.point);
                Debug.DrawLine(m_ray.origin, m_rayHit.point);

                // Mercenary and robot tags are checked on the hit collider's root, so any
                // body-part collider counts; the Shelter tag is checked on the collider itself.
                if (m_rayHit.collider.transform.root.CompareTag("mercenary")) {
                    Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);

                    MercenaryHealth mercenaryHealth = m_rayHit.collider.transform.root.GetComponentInParent<MercenaryHealth>();
                    mercenaryHealth.TakeDamage(m_damage, m_ray.direction);
                } else if (m_rayHit.collider.transform.root.CompareTag("MercenaryRobot")) {
                    m_rayHit.collider.transform.root.GetComponent<MercenaryRobotHealth>().TakeDamage(m_damage);

                    // 射中特效
                    GameObject go = Instantiate(m_shotMetalParticle) as GameObject;
                    go.transform.position = m_rayHit.point;

                } else if (m_rayHit.collider.transform.CompareTag("Shelter")) {
                    // A shelter without a ShelterHealth still shows the hit effect.
                    if (m_rayHit.collider.GetComponent<ShelterHealth>() != null) {
                        m_rayHit.collider.GetComponent<ShelterHealth>().TakeDamage(m_damage, m_ray.direction, m_rayHit.point);
                    }

                    // 射中特效
                    GameObject go = Instantiate(m_shotShelterParticle) as GameObject;
                    go.transform.position = m_rayHit.point;

                }

            }
        }


    }

    void ShootCaculate(Vector3 shootPosition, float damage) {
        // Scatter is added to the unnormalized direction on world x and y, up to ±m_offset each.
        // The same offset therefore gives a smaller angle at longer range: 0.5 at 10 units is
        // about 3 degrees, and at 50 units under 1 degree.
        m_ray = new Ray(m_muzzle.position, shootPosition - m_muzzle.position + new Vector3(Random.Range(-m_offset, m_offset), Random.Range(-m_offset, m_offset), 0f));
        if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer))) {
            Debug.DrawLine(m_ray.origin, m_rayHit.point);
            if (m_rayHit.collider.transform.root.CompareTag("Player")) {
                ShowGunLine(m_rayHit.point);
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);

                // PlayerHealth is searched from the hit collider upward, so a hit on any child
                // collider reaches it.
                PlayerHealth playerHealth = m_rayHit.collider.GetComponentInParent<PlayerHealth>();
                playerHealth.TakeDamage(damage);
            } else if (m_rayHit.collider.transform.root.CompareTag("mercenary")) {
                ShowGunLine(m_rayHit.point);
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);

                MercenaryHealth mercenaryHealth = m_rayHit.collider.transform.root.GetComponentInParent<MercenaryHealth>();
                mercenaryHealth.TakeDamage(damage, m_ray.direction);
            } else if (m_rayHit.collider.transform.root.CompareTag("MercenaryRobot")) {
                ShowGunLine(m_rayHit.point);

                MercenaryRobotHealth robotHealth = m_rayHit.collider.transform.root.GetComponent<MercenaryRobotHealth>();
                robotHealth.TakeDamage(damage);

                // 射中特效
                GameObject go = Instantiate(m_shotMetalParticle) as GameObject;
                go.transform.position = m_rayHit.point;

            } else if (m_rayHit.collider.transform.CompareTag("Shelter")) {
                if (m_rayHit.collider.GetComponent<ShelterHealth>() != null) {
                    m_rayHit.collider.GetComponent<ShelterHealth>().TakeDamage(damage, m_ray.direction, m_rayHit.point);
                }

                // 射中特效
                GameObject go = Instantiate(m_shotShelterParticle) as GameObject;
                go.transform.position = m_rayHit.point;

            } else {
                // Copied before the foot retries, because ShootFoot overwrites m_ray and m_rayHit.
                RaycastHit hit = m_rayHit;
                // A ray stopped by anything untagged is retried straight at the left foot, then at
                // the right. A bullet hole appears at the first hit point only if both retries
                // miss. Foot retries always deal m_damage.
                int hitResult = ShootFoot(m_bodyPosition[(int)ShootBodyPosition.leftFoot].position);
                if (hitResult < 0) {
                    hitResult = ShootFoot(m_bodyPosition[(int)ShootBodyPosition.rightFoot].position);
                }
                if (hitResult < 0) {
                    Instantiate(m_bulletHole, hit.point, hit.transform.rotation);
                }
            }
        }
    }

    void ShowGunLine(Vector3 position)
    {
        GameObject line = Instantiate(m_gunFireLine) as GameObject;
        // The line starts at the muzzle flash object and is turned toward the hit point.
        line.transform.position = m_gunFire.transform.position;
        line.transform.LookAt(position);
    }

    /// <summary>
    /// Returns 1 when the straight ray hits a player, mercenary, robot or shelter, and -1 when it
    /// hits anything else or nothing. The caller uses -1 to move on to the other foot.
    /// </summary>
    public int ShootFoot(Vector3 shootPosition) {
        m_ray = new Ray(m_muzzle.position, shootPosition - m_muzzle.position);
        if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer))) {
            if (m_rayHit.collider.collider.transform.root.CompareTag("Player")) {
                ShowGunLine(m_rayHit.point);
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);

                PlayerHealth playerHealth = m_rayHit.collider.transform.root.GetComponentInParent<PlayerHealth>();
                playerHealth.TakeDamage(m_damage);
                return 1;
            } else if (m_rayHit.collider.transform.root.CompareTag("mercenary")) {
                ShowGunLine(m_rayHit.point);
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);

                MercenaryHealth mercenaryHealth = m_rayHit.collider.transform.root.GetComponentInParent<MercenaryHealth>();
                mercenaryHealth.TakeDamage(m_damage, m_ray.direction);
                return 1;
            } else if (m_rayHit.collider.transform.root.CompareTag("MercenaryRobot")) {
                ShowGunLine(m_rayHit.point);

                MercenaryRobotHealth robotHealth = m_rayHit.collider.transform.root.GetComponent<MercenaryRobotHealth>();
                robotHealth.TakeDamage(m_damage);

                // 射中特效
                GameObject go = Instantiate(m_shotMetalParticle) as GameObject;
                go.transform.position = m_rayHit.point;
                return 1;
            } else if (m_rayHit.collider.transform.CompareTag("Shelter")) {
                if (m_rayHit.collider.GetComponent<ShelterHealth>() != null) {
                    m_rayHit.collider.GetComponent<ShelterHealth>().TakeDamage(m_damage, m_ray.direction, m_rayHit.point);
                }

                // 射中特效
                GameObject go = Instantiate(m_shotShelterParticle) as GameObject;
                go.transform.position = m_rayHit.point;
                return 1;
            }
            return -1;
        }
        return -1;
    }
}
