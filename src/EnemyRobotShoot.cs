/*
 * Handles an enemy robot's fire: aimed shots at its target, blind shots straight along the muzzle,
 * and delayed rockets. EnemyRobotMovement drives it by setting m_isShoot at stops and
 * m_isBlindShoot while walking, and supplies the target through m_target. Update fires whichever
 * flag is on, at most once per m_timeBetweenTwoBullets, and turns the muzzle flash and sound off
 * once both flags are clear. Aimed shots at the player pick a body part from cumulative hit rates
 * prepared in Start and resolve the hit by raycast, dealing damage according to the tag of the
 * struck object. Rockets follow their own cool-down while the robot is active and its start
 * position allows them.
 */
using UnityEngine;
using System.Collections;

public class EnemyRobotShoot : MonoBehaviour
{
    public int m_allBulletNum;
    private int m_currentBulletNum;

    private Ray m_ray;//raycast
    private RaycastHit m_rayHit;
    public Transform m_muzzle1;//muzzle of the gun
    public Transform m_muzzle2;
    public float m_damage;
    public float m_headShotDamage;//damage of headshot
    public float m_offset;

    private EnemyHitRate m_hitRate;//概率

    /// <summary>
    /// Bone transforms of the current player target, indexed by ShootBodyPosition cast to int; set
    /// in Shoot and reused by the foot fallback in ShootCaculate.
    /// </summary>
    private Transform[] m_bodyPosition; //射击的身体部位

    public GameObject m_bulletHole;

    public bool m_isShoot;
    public bool m_isBlindShoot;//盲射
    public int m_shotNum;//压制射击累计次数
    
    /// <summary>
    /// This layer is left out of every raycast here: the mask ~(1 &lt;&lt; 11) keeps all layers
    /// except layer 11.
    /// </summary>
    public int m_leagueLayer = 11;
    
    private bool m_isCanRocket;//是否具有发射火箭的功能
    public float m_rocketCoolDownTime;//火箭冷却时间
    private float m_timerRocket;

    public float m_timeBetweenTwoBullets = 0.4f;

    public GameObject m_rocketPrefab;//火箭预制体
    public Transform[] m_rocketPos;//火箭发射位置

    /// <summary>
    /// Shared by aimed and blind fire, so the two never both fire in the same frame.
    /// </summary>
    private float m_timerTwoBullets;//计时器

    /// <summary>
    /// True after SetGunFire(true) until Update sees both fire flags cleared.
    /// </summary>
    private bool m_isGunFireFlash;

    private EnemyRobotMovement m_move;

    /// <summary>
    /// Cumulative upper bounds of Random.value for each body part, built in Start.
    /// </summary>
    private float m_hitHeadRate;
    private float m_hitLeftUpperArmRate;
    private float m_hitRightUpperArmRate;
    private float m_hitSpineRate;
    private float m_hitLeftFootRate;
    private float m_hitRightFootRate;

    public GameObject m_fire1;//枪口火焰1
    public GameObject m_fire2;//枪口火焰2
    public GameObject m_gunLine;//射击出的线
    public GameObject m_gunFireLine;
    public GameObject m_shotMetalParticle;
    public GameObject m_shotShelterParticle;
    public AudioSource m_gunSound;

    private EnemyRobotHealth m_health;
    // Use this for initialization
    void Start()
    {
        m_currentBulletNum = m_allBulletNum;

        int currLevelID = PlayerState.playerState.CurLevelID;
        if (currLevelID > 0)
        {
            // Damage grows by 5% per level above 0, so level 4 gives 1.2 times m_damage.
            // m_headShotDamage is not scaled.
            m_damage = m_damage * (1f + currLevelID*0.05f);
        }

        m_move = GetComponent<EnemyRobotMovement>();
        m_health = GetComponent<EnemyRobotHealth>();
        // m_enemyStart is set by EnemyRobotMovement.SetInfo, which has to run before this Start.
        m_isCanRocket = m_move.m_enemyStart.m_isCanRocket;
        m_hitRate = GetComponent<EnemyHitRate>();
        // Turns the per-part rates into running totals: head 0.1 and left arm 0.2 give bounds of
        // 0.1 and 0.3, so a roll of 0.25 hits the left arm, and rolls above the last total hit
        // nothing.
        m_hitHeadRate = m_hitRate.m_hitHead;
        m_hitLeftUpperArmRate = m_hitHeadRate + m_hitRate.m_hitLeftArm;
        m_hitRightUpperArmRate = m_hitLeftUpperArmRate + m_hitRate.m_hitRightArm;
        m_hitSpineRate = m_hitRightUpperArmRate + m_hitRate.m_hitSpine;
        m_hitLeftFootRate = m_hitSpineRate + m_hitRate.m_hitLeftFootRate;
        m_hitRightFootRate = m_hitLeftFootRate + m_hitRate.m_hitRightFootRate;
    }

    // Update is called once per frame
    void Update()
    {
        m_timerTwoBullets += Time.deltaTime;
        // Aimed fire is checked first and resets the shared timer, so when both flags are on, only
        // Shoot runs that frame.
        if (m_timerTwoBullets >= m_timeBetweenTwoBullets && m_isShoot)
        {
            m_timerTwoBullets = 0f;
            Shoot();
        }
        if (m_timerTwoBullets >= m_timeBetweenTwoBullets && m_isBlindShoot)
        {
            m_timerTwoBullets = 0f;
            BlindShoot();
        }

        // Once neither fire flag is set, the flame is hidden and the gun sound stopped;
        // m_isGunFireFlash keeps this from repeating on every idle frame.
        if (m_isGunFireFlash && !m_isShoot && !m_isBlindShoot)
        {
            SetGunFire(false);
            m_gunSound.Stop();
        }

        // The timer counts even while the robot is inactive, so if the cool-down has already
        // passed, the first rocket can launch as soon as the robot becomes active.
        m_timerRocket += Time.deltaTime;
        if (m_timerRocket >= m_rocketCoolDownTime&&m_move.m_isActive&&m_isCanRocket)
        {
            m_timerRocket = 0f;
            StartCoroutine(LaunchRocket());
        }
    }

    /// <summary>
    /// Shows one of the two muzzle flames at random on each shot, or hides both.
    /// </summary>
    public void SetGunFire(bool state)
    {
        m_isGunFireFlash = state;
        if (state)
        {
            if (Random.value < 0.5f)
            {
                m_fire1.SetActive(true);
                m_fire2.SetActive(false);
            }
            else
            {
                m_fire1.SetActive(false);
                m_fire2.SetActive(true);
            }
        }
        else
        {
            m_fire1.SetActive(false);
            m_fire2.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns a tracer at m_fire1's position pointing at the hit point, whichever flame is showing.
    /// </summary>
    void ShowGunLine(Vector3 position)
    {
        GameObject line = Instantiate(m_gunFireLine) as GameObject;
        line.transform.position = m_fire1.transform.position;
        line.transform.LookAt(position);
    }

    /// <summary>
    /// Raycasts from m_muzzle1 toward a point and applies m_damage according to what was struck. It
    /// returns 1 on a Player, mercenary, MercenaryRobot or Shelter hit, and -1 on any other hit or
    /// a miss. Shelter is tested on the collider itself, the other tags on its root. It overwrites
    /// m_ray and m_rayHit.
    /// </summary>
    public int ShootFoot(Vector3 shootPosition)
    {
        m_ray = new Ray(m_muzzle1.position, (shootPosition - m_muzzle1.position));
        if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer)))
        {
            Debug.DrawLine(m_ray.origin, m_rayHit.point);
            ShowGunLine(m_rayHit.point);

            if (m_rayHit.collider.transform.root.CompareTag("Player"))
            {
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                PlayerHealth playerHealth = m_rayHit.collider.transform.root.GetComponentInParent<PlayerHealth>();
                playerHealth.TakeDamage(m_damage);
                return 1;
            }
            else if (m_rayHit.collider.transform.root.CompareTag("mercenary"))
            {
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                MercenaryHealth health = m_rayHit.collider.GetComponentInParent<MercenaryHealth>();
                health.TakeDamage(m_damage, m_ray.direction);
                return 1;
            }
            else if (m_rayHit.collider.transform.root.CompareTag("MercenaryRobot"))
            {
                m_rayHit.collider.transform.root.GetComponent<MercenaryRobotHealth>().TakeDamage(m_damage);
                GameObject shotMetalParticle = Instantiate(m_shotMetalParticle) as GameObject;
                shotMetalParticle.transform.position = m_rayHit.point;
                return 1;
            }
            else if (m_rayHit.collider.transform.CompareTag("Shelter"))
            {
                if (m_rayHit.collider.GetComponent<ShelterHealth>() != null)
                {
                    m_rayHit.collider.GetComponent<ShelterHealth>().TakeDamage(m_damage, m_ray.direction,m_rayHit.point);
                }
                GameObject shotShelterParticle = Instantiate(m_shotShelterParticle) as GameObject;
                shotShelterParticle.transform.position = m_rayHit.point;
                return 1;
            }
            return -1;
        }
        return -1;
    }

    /// <summary>
    /// Same raycast and tag handling as ShootFoot but with the damage passed in, so a headshot can
    /// use m_headShotDamage; it also has a fallback for untagged hits.
    /// </summary>
    private void ShootCaculate(Vector3 shootPosition, float damage)
    {
        m_ray = new Ray(m_muzzle1.position,(shootPosition-m_muzzle1.position));
        if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer)))
        {
            Debug.DrawLine(m_ray.origin, m_rayHit.point);
            ShowGunLine(m_rayHit.point);
            if (m_rayHit.collider.transform.root.CompareTag("Player"))
            {
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                PlayerHealth playerHealth = m_rayHit.collider.GetComponentInParent<PlayerHealth>();
                playerHealth.TakeDamage(damage);
            }
            else if (m_rayHit.collider.transform.root.CompareTag("mercenary"))
            {
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                MercenaryHealth health = m_rayHit.collider.transform.root.GetComponentInParent<MercenaryHealth>();
                health.TakeDamage(damage, m_ray.direction);
            }
            else if (m_rayHit.collider.transform.root.CompareTag("MercenaryRobot"))
            {
                m_rayHit.collider.transform.root.GetComponent<MercenaryRobotHealth>().TakeDamage(damage);
                GameObject shotMetalParticle = Instantiate(m_shotMetalParticle) as GameObject;
                shotMetalParticle.transform.position = m_rayHit.point;
             }
            else if (m_rayHit.collider.transform.CompareTag("Shelter"))
            {
                if (m_rayHit.collider.GetComponent<ShelterHealth>() != null)
                {
                    m_rayHit.collider.GetComponent<ShelterHealth>().TakeDamage(damage, m_ray.direction, m_rayHit.point);
                }
                GameObject shotShelterParticle = Instantiate(m_shotShelterParticle)as GameObject;
                shotShelterParticle.transform.position = m_rayHit.point;
            }
            else
            {
                // The hit is copied first because ShootFoot overwrites m_rayHit. When the aimed
                // ray struck something untagged, the shot retries toward the left foot, then the
                // right foot, and leaves a bullet hole at the first hit only if both fail.
                RaycastHit hit = m_rayHit;
                int hitResult = ShootFoot(m_bodyPosition[(int)ShootBodyPosition.leftFoot].position);
                if (hitResult < 0)
                {
                    hitResult = ShootFoot(m_bodyPosition[(int)ShootBodyPosition.rightFoot].position);
                }
                if (hitResult < 0)
                {
                    Instantiate(m_bulletHole, hit.point, hit.transform.rotation);
                }
            }
        }
    }

    void Shoot()
    {
        GameObject target = m_move.m_target;
        if (target ==null) return;


        // While the gun clip is still playing the shot is skipped, so the real fire rate is
        // bounded by the clip length as well as m_timeBetweenTwoBullets; m_shotNum counts only
        // shots that pass this check.
        if (m_gunSound.isPlaying)
        {
            return;
        }
        m_gunSound.Play();
        m_shotNum++;
        // Every third counted shot also plays a stray bullet sound.
        if (m_shotNum % 3 == 0)
        {
            StrayBulletAudioManager.instance.Play();
        }
        //muzzle fire
        SetGunFire(true);
        // Faces the target horizontally before aiming so the muzzle points its way.
        transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
        if (target.CompareTag("Player"))
        {
            // m_bodyPosition is read from the player's movement component and must be ordered as
            // ShootBodyPosition.
            m_bodyPosition = target.GetComponent<PlayerMovementsF>().m_bodyPosition;
            float randomNum = Random.value;
            ShootBodyPosition pos;
            // The bounds are strict, so a roll exactly on a bound or above m_hitRightFootRate
            // gives none and no ray is cast.
            if (randomNum > 0 && randomNum < m_hitHeadRate)
            {
                pos = ShootBodyPosition.head;
            }
            else if (randomNum > m_hitHeadRate && randomNum < m_hitLeftUpperArmRate)
            {
                pos = ShootBodyPosition.leftUpperArm;
            }
            else if (randomNum > m_hitLeftUpperArmRate && randomNum < m_hitRightUpperArmRate)
            {
                pos = ShootBodyPosition.rightUpperArm;
            }
            else if (randomNum > m_hitRightUpperArmRate && randomNum < m_hitSpineRate)
            {
                pos = ShootBodyPosition.spine;
            }
            else if (randomNum > m_hitSpineRate && randomNum < m_hitLeftFootRate)
            {
                pos = ShootBodyPosition.leftFoot;
            }
            else if (randomNum > m_hitLeftFootRate && randomNum < m_hitRightFootRate)
            {
                pos = ShootBodyPosition.rightFoot;
            }
            else
            {
                pos = ShootBodyPosition.none;
            }
            switch (pos)
            {
                case ShootBodyPosition.head:
                    {
                        // Only the head uses m_headShotDamage; every other part uses the
                        // level-scaled m_damage.
                        ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.head].position, m_headShotDamage);
                        break;
                    }
                case ShootBodyPosition.leftUpperArm:
                    {
                        ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.leftUpperArm].position, m_damage);
                        break;
                    }
                case ShootBodyPosition.rightUpperArm:
                    {
                        ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.rightUpperArm].position, m_damage);
                        break;
                    }
                case ShootBodyPosition.spine:
                    {
                        ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.spine].position, m_damage);
                        break;
                    }
                case ShootBodyPosition.leftFoot:
                    {
                        ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.leftFoot].position, m_damage);
                        break;
                    }
                case ShootBodyPosition.rightFoot:
                    {
                        ShootCaculate(m_bodyPosition[(int)ShootBodyPosition.rightFoot].position, m_damage);
                        break;
                    }
                default:break;
            }
        }
        else
        {
            // Non-player targets are aimed at a point 5 units above their position and take
            // m_damage with no tracer or bullet hole; only mercenary, MercenaryRobot and Shelter
            // hits are handled in this branch.
            m_ray = new Ray(m_muzzle1.position, (target.transform.position +new Vector3(0,5,0)- m_muzzle1.position));
            if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer)))
            {
                if (m_rayHit.collider.transform.root.CompareTag("mercenary"))
                {
                    MercenaryHealth health = m_rayHit.collider.transform.root.GetComponent<MercenaryHealth>();
                    health.TakeDamage(m_damage, m_ray.direction);
                }
                else if (m_rayHit.collider.transform.root.CompareTag("MercenaryRobot"))
                {
                    m_rayHit.collider.transform.root.GetComponent<MercenaryRobotHealth>().TakeDamage(m_damage);
                    GameObject shotMetalParticle = Instantiate(m_shotMetalParticle) as GameObject;
                    shotMetalParticle.transform.position = m_rayHit.point;
                }
                else if (m_rayHit.collider.transform.CompareTag("Shelter"))
                {
                    if (m_rayHit.collider.GetComponent<ShelterHealth>() != null)
                    {
                        m_rayHit.collider.GetComponent<ShelterHealth>().TakeDamage(m_damage, m_ray.direction, m_rayHit.point);
                    }
                    GameObject shotShelterParticle = Instantiate(m_shotShelterParticle) as GameObject;
                    shotShelterParticle.transform.position = m_rayHit.point;
                }
            }
        }
        
        
    }

    /// <summary>
    /// Fires along m_muzzle1's forward direction whatever the target, so hits depend on where the
    /// robot faces while walking; a Shelter hit here causes no damage or effect.
    /// </summary>
    void BlindShoot()
    {
        SetGunFire(true);
        m_ray = new Ray(m_muzzle1.position, m_muzzle1.transform.forward);
        if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer)))
        {
            ShowGunLine(m_rayHit.point);
            if (m_rayHit.collider.transform.root.CompareTag("Player"))
            {
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                PlayerHealth playerHealth = m_rayHit.collider.transform.root.GetComponentInParent<PlayerHealth>();
                playerHealth.TakeDamage(m_damage);
            }
            else if (m_rayHit.collider.transform.root.CompareTag("mercenary"))
            {
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                MercenaryHealth health = m_rayHit.collider.transform.root.GetComponentInParent<MercenaryHealth>();

                health.TakeDamage(m_damage, m_ray.direction);
            }
            else if (m_rayHit.collider.transform.root.CompareTag("MercenaryRobot"))
            {
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                m_rayHit.collider.transform.root.GetComponent<MercenaryRobotHealth>().TakeDamage(m_damage);
            }
        }
    }

    /// <summary>
    /// If the player is the target, its position is marked on the UI first; the rocket is then
    /// aimed at the position captured now, not where the target is after the 3 second delay.
    /// </summary>
    IEnumerator LaunchRocket()
    {
        GameObject target = m_move.m_target;
        if (target == null) yield break;
        if (target.transform.CompareTag("Player"))
        {
            FightUIManager.instance.RocketWarning(true,target.transform.position);
        }
        Vector3 tempPosition = target.transform.position;
        yield return new WaitForSeconds(3f);
        // A robot that died during the delay launches nothing.
        if (m_health.GetIsDead()) yield break;
        // The launch point is one of m_rocketPos at random; Random.Range with int bounds excludes
        // the upper bound.
        int i = Random.Range(0, m_rocketPos.Length);
        GameObject rocket = Instantiate(m_rocketPrefab, m_rocketPos[i].transform.position, m_rocketPos[i].transform.rotation)as GameObject;
        // Unity treats a destroyed object as null, so if the target is gone after the delay, the
        // rocket flies along its launch point's rotation instead of toward the captured position.
        if (target == null)
        {
            rocket.GetComponent<EnemyRocket>().Move();
        }
        else
        {
            rocket.transform.LookAt(tempPosition);
            rocket.GetComponent<EnemyRocket>().Move();
        } 
    }
}
