/*
 * Runs an enemy's gunfire. Start builds cumulative body-part hit thresholds from EnemyHitRate, and
 * SetGun picks the weapon, magazine size, fire interval and level-scaled damage from the movement
 * component's start data. Update calls Shoot whenever the fire interval has passed and m_isShoot
 * is true. It also animates the sniper's aiming line and toggles the muzzle flash and gun sounds.
 * For a player target, Shoot rolls a body part and passes its position to ShootCaculate, which
 * falls back to ShootFoot. Other targets get one offset raycast. All of these share the m_ray and
 * m_rayHit fields and call the movement component's ChangeMagazine once ammo is used up.
 */
using UnityEngine;
using System.Collections;

public class EnemyShoot : MonoBehaviour
{

    /// <summary>
    /// SetGun overwrites this for each gun type, so an Inspector value only lasts until SetGun
    /// runs.
    /// </summary>
    [Tooltip("总的子弹数")]
    public int m_allBulletNum;
    public int m_currentBulletNum;
    [Tooltip("己方队友层数")]
    public int m_leagueLayer = 11;
    private Ray m_ray;
    private RaycastHit m_rayHit;
    public Transform m_muzzle;
    /// <summary>
    /// Used for body and non-player shots; SetGun scales it by level, e.g. level 4 gives a factor
    /// of 1.2.
    /// </summary>
    [Tooltip("普攻伤害")]
    public float m_damage;//普攻伤害

    /// <summary>
    /// Passed to ShootCaculate only when the head is rolled; SetGun does not scale it, and sniper
    /// shots at the player replace it.
    /// </summary>
    [Tooltip("打中头部的基础伤害")]
    public float m_headShotDamage;
    public float m_offset;
    private EnemyHitRate m_hitRate;
    /// <summary>
    /// Copied from the player's PlayerMovementsF on each player shot and indexed by
    /// ShootBodyPosition; ShootCaculate's foot fallback reads it.
    /// </summary>
    private Transform[] m_bodyPosition;
    public GameObject m_bulletHole;

    /// <summary>
    /// Update fires only while this is true; when it is false Update hides the muzzle flash and
    /// stops the gun sounds.
    /// </summary>
    public bool m_isShoot = false;
    /// <summary>
    /// Set by SetGun: 0.18 s for rifles, 1 s for sniper rifles and shotguns.
    /// </summary>
    [Tooltip("两枪之间的时间")]
    private float m_timeBetweenTwoBullets;

    /// <summary>
    /// Counts shots that had a target; every sixth one plays stray-bullet audio.
    /// </summary>
    private int m_shotNum;

    /// <summary>
    /// Cast to int, it indexes m_gun and m_gunFire, so those arrays must follow the GunType order.
    /// </summary>
    public GunType m_gunType;
    public GameObject[] m_gun;
    public GameObject[] m_gunFire;
    public GameObject m_gunFireLine;
    public GameObject m_gunLine;
    /// <summary>
    /// Sniper line state: m_isAnim turns the animation on, m_isStartingAnim means a random start
    /// point has been chosen, and m_isStopAnim means the line has reached the target.
    /// </summary>
    private bool m_isAnim;
    private bool m_isStartingAnim;
    private bool m_isStopAnim;
    /// <summary>
    /// Random offset above the target that the aiming line settles on, chosen again for each
    /// animation.
    /// </summary>
    private Vector3 m_sniperTargetOffset;
    /// <summary>
    /// Current end of the aiming line, carried between frames so each Lerp continues from the
    /// previous one.
    /// </summary>
    private Vector3 m_tempGunEndPosition;
    public GameObject m_gunRedLine;
    /// <summary>
    /// The live red line instance, replaced on each StartAnimAndOpenRedLine and destroyed by
    /// StopAnimAndDestroyRedLine.
    /// </summary>
    private GameObject m_gunRedLineCreate;

    [Tooltip("目标被击中时飙血特效")]
    public GameObject[] m_beingShotBloodPrefab;
    public GameObject m_shotMetalParticle;
    public GameObject m_shotShelterParticle;
    public AudioSource[] m_gunSound;
    private float m_timerTwoBullets;
    private EnemyMovement m_move;
    /// <summary>
    /// Cumulative upper bounds over [0,1] in the order head, left arm, right arm, spine, left foot,
    /// right foot; Shoot compares a random draw against them.
    /// </summary>
    private float m_hitHeadRate;
    private float m_hitLeftUpperArmRate;
    private float m_hitRightUpperArmRate;
    private float m_hitSpineRate;
    private float m_hitLeftFootRate;
    private float m_hitRightFootRate;
    // Use this for initialization
    void Start()
    {
        m_currentBulletNum = m_allBulletNum;
        m_move = GetComponent<EnemyMovement>();
        SetGun();
        m_hitRate = GetComponent<EnemyHitRate>();
        m_hitHeadRate = m_hitRate.m_hitHead;
        // Each bound adds one rate to the previous bound, e.g. head 0.1 and left arm 0.2 give
        // bands of 0 to 0.1 for the head and 0.1 to 0.3 for the left arm.
        m_hitLeftUpperArmRate = m_hitHeadRate + m_hitRate.m_hitLeftArm;
        m_hitRightUpperArmRate = m_hitLeftUpperArmRate + m_hitRate.m_hitRightArm;
        m_hitSpineRate = m_hitRightUpperArmRate + m_hitRate.m_hitSpine;
        m_hitLeftFootRate = m_hitSpineRate + m_hitRate.m_hitLeftFootRate;
        m_hitRightFootRate = m_hitLeftFootRate + m_hitRate.m_hitRightFootRate;
    }
    public void SetGun()
    {
        // A submachine gun is mapped to rifle, so the rifle model, flash, sound and stats are
        // used.
        m_gunType = m_move.m_enemyStartPosition.m_gunType;
        if (m_gunType == GunType.submachineGun)
        {
            m_gunType = GunType.rifle;
        }
        for (int i = 0; i < m_gun.Length; i++)
        {
            // Null slots are skipped; for each filled slot, the flash with the same index is
            // switched off.
            if (m_gun[i] != null)
            {
                m_gunFire[i].SetActive(false);
                if ((int)m_gunType == i)
                {
                    m_gun[i].SetActive(true);
                }
                else
                {
                    m_gun[i].SetActive(false);
                }
            }
        }
        if (m_gunType == GunType.rifle || m_gunType == GunType.submachineGun)
        {
            m_allBulletNum = 30;
            m_timeBetweenTwoBullets = .18f;
            // Tells the movement component whether sniper behaviour applies.
            m_move.m_isSniperGun = false;
        }
        else if (m_gunType == GunType.sniperRifle)
        {
            m_allBulletNum = 1;
            m_timeBetweenTwoBullets = 1f;
            m_move.m_isSniperGun = true;
        }
        else if (m_gunType == GunType.shotGun)
        {
            m_allBulletNum = 6;
            m_timeBetweenTwoBullets = 1f;
            m_move.m_isSniperGun = false;
        }
        // Refills the magazine to the new capacity.
        m_currentBulletNum = m_allBulletNum;
        int levelID = PlayerState.playerState.CurLevelID;
        if (levelID > 0)
        {
            // Damage grows 5% per level, e.g. level 4 gives 1 + 4 × 0.05 = 1.2, so 10 becomes 12.
            m_damage = m_damage * (1 + levelID * 0.05f);
        }
    }
    // Update is called once per frame
    void Update()
    {
        m_timerTwoBullets += Time.deltaTime;
        // The timer is reset to zero rather than reduced, so the time left over past the interval
        // is dropped.
        if (m_timerTwoBullets > m_timeBetweenTwoBullets && m_isShoot)
        {
            m_timerTwoBullets = 0;
            Shoot();
        }
        if (m_gunType == GunType.sniperRifle && m_isAnim)
        {
            // This returns from Update entirely, so the muzzle flash handling below is also
            // skipped while there is no target.
            if (m_move.m_target == null)
            {
                return;
            }
            // Relies on StartAnimAndOpenRedLine having created the line in the same step that set
            // m_isAnim.
            LineRenderer lineRender = m_gunRedLineCreate.GetComponent<LineRenderer>();
            lineRender.SetPosition(0, m_gunFire[(int)GunType.sniperRifle].transform.position);
            if (m_isStartingAnim && !m_isStopAnim)
            {
                // The Lerp factor is deltaTime × 3, about 0.05 at 60 fps, so each frame closes
                // roughly 5% of the remaining gap to the target point.
                Vector3 aimPosition = Vector3.Lerp(m_tempGunEndPosition, m_sniperTargetOffset + m_move.m_target.transform.position, Time.deltaTime * 3f);
                m_ray = new Ray(m_muzzle.position, aimPosition - m_muzzle.position);

                // The line ends where the ray actually hits, so cover in the way cuts it short.
                if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer)))
                {
                    lineRender.SetPosition(1, m_rayHit.point);
                }
                m_tempGunEndPosition = aimPosition;
                // Within 0.3 units the end point freezes, while the start keeps following the
                // muzzle.
                if (Vector3.Distance(aimPosition, m_sniperTargetOffset + m_move.m_target.transform.position) < 0.3f)
                {
                    m_isStopAnim = true;
                }
            }
            else if (!m_isStartingAnim && !m_isStopAnim)
            {
                // The integer Random.Range excludes its maximum, so the height offset is a whole
                // number from 0 to 4 and the start height in the next line runs from -3 to 14.
                m_sniperTargetOffset = new Vector3(Random.Range(-2f, 2f), Random.Range(0, 5), 0);
                Vector3 randomPosition = new Vector3(Random.Range(-3f, 3f), Random.Range(-3, 15), 0) + m_move.m_target.transform.position;
                m_tempGunEndPosition = randomPosition;
                lineRender.SetPosition(1, randomPosition);
                m_isStartingAnim = true;
            }
        }
        //枪口火焰显示
        if (m_isShoot && !m_gunFire[(int)m_gunType].active)
        {
            m_gunFire[(int)m_gunType].SetActive(true);          
        }
        else if (!m_isShoot)
        {
            if (m_gunFire.Length > 0 && m_gunFire[(int)m_gunType].active)
            {
                m_gunFire[(int)m_gunType].SetActive(false);
            }
            // Exactly four sound sources are stopped, so m_gunSound needs at least four entries.
            for (int i = 0; i < 4; i++)
            {
                if (m_gunSound[i] != null)
                {
                    m_gunSound[i].Stop();
                }
            }
        }
    }
    public IEnumerator StartAnimAndOpenRedLine()
    {
        if (m_gunRedLine == null)
        {
            // Without a red-line prefab nothing changes, including m_isAnim.
            yield break;
        }
        //枪口动画开始
        yield return new WaitForSeconds(0.1f);
        // After the 0.1 s delay, any earlier line is destroyed so only one exists at a time.
        if (m_gunRedLineCreate != null)
        {
            Destroy(m_gunRedLineCreate);
        }
        m_isAnim = true;
        // Resetting both flags makes Update choose a new random start point on its next frame.
        m_isStartingAnim = false;
        m_isStopAnim = false;
        m_gunRedLineCreate = Instantiate(m_gunRedLine) as GameObject;
    }
    public void StopAnimAndDestroyRedLine()
    {
        m_isAnim = false;
        if (m_gunRedLineCreate != null)
        {
            Destroy(m_gunRedLineCreate);
        }
    }

    /// <summary>
    /// Helper used only by ShootCaculate. It raycasts toward a point and applies m_damage, not the
    /// caller's damage. It returns 1 when it hits a player, mercenary, mercenary robot or shelter,
    /// and -1 on a miss or any other tag. It overwrites m_ray and m_rayHit.
    /// </summary>
    public int ShootFoot(Vector3 shootPosition)
    {
        //计算射击
        m_ray = new Ray(m_muzzle.transform.position, shootPosition - m_muzzle.transform.position);
        if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer)))
        {
            // The tag is checked on the root of the hit hierarchy; the shelter branch checks the
            // collider's own transform instead.
            if (m_rayHit.collider.collider.transform.root.CompareTag("Player"))
            {
                ShowGunLine(m_rayHit.point);
                Instantiate(m_beingShotBloodPrefab[Random.Range(0, m_beingShotBloodPrefab.Length)], m_rayHit.point, m_rayHit.transform.rotation);
                PlayerHealth playerHealth = m_rayHit.collider.transform.root.GetComponentInParent<PlayerHealth>();
                if (m_gunType == GunType.sniperRifle)
                {
                    // A sniper shot on the player deals 5% of the player's starting health, e.g.
                    // 200 gives 10, whatever m_damage is.
                    float damage = playerHealth.GetStartHealthHealthPoint() * 0.05f;
                    playerHealth.TakeDamage(damage);
                }
                else
                {
                    playerHealth.TakeDamage(m_damage);
                }
                // The reload check runs only after a hit on one of these tags.
                if (m_currentBulletNum <= 0)
                {
                    StartCoroutine(m_move.ChangeMagazine());
                }
                return 1;
            }
            else if (m_rayHit.collider.collider.transform.root.CompareTag("mercenary"))
            {
                ShowGunLine(m_rayHit.point);
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                MercenaryHealth mercenaryHealth = m_rayHit.collider.transform.root.GetComponentInParent<MercenaryHealth>();
                mercenaryHealth.TakeDamage(m_damage, m_ray.direction);
                if (m_currentBulletNum <= 0)
                {
                    StartCoroutine(m_move.ChangeMagazine());
                }
                return 1;
            }
            else if (m_rayHit.collider.collider.transform.root.CompareTag("MercenaryRobot"))
            {
                ShowGunLine(m_rayHit.point);
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                MercenaryRobotHealth mercenaryRobotHealth = m_rayHit.collider.transform.root.GetComponent<MercenaryRobotHealth>();
                mercenaryRobotHealth.TakeDamage(m_damage);
                if (m_currentBulletNum <= 0)
                {
                    StartCoroutine(m_move.ChangeMagazine());
                }
                return 1;
            }
            else if (m_rayHit.collider.collider.transform.CompareTag("Shelter"))
            {
                if (m_rayHit.collider.GetComponent<ShelterHealth>() != null)
                {
                    m_rayHit.collider.GetComponent<ShelterHealth>().TakeDamage(m_damage, m_ray.direction, m_rayHit.point);
                }
                GameObject shotShelterParticle = Instantiate(m_shotShelterParticle) as GameObject;
                shotShelterParticle.transform.position = m_rayHit.point;
                if (m_currentBulletNum <= 0)
                {
                    StartCoroutine(m_move.ChangeMagazine());
                }
                return 1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Raycasts toward a chosen body part and applies the given damage according to the tag of what
    /// was hit. For any other hit it tries the left foot, then the right foot, before leaving a
    /// bullet hole.
    /// </summary>
    public void ShootCaculate(Vector3 shootPosition, float damage)
    {
        //计算射击
        m_ray = new Ray(m_muzzle.transform.position, shootPosition - m_muzzle.transform.position);
        if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer)))
        {
            // Draws only in the editor's Scene view.
            Debug.DrawLine(m_ray.origin, m_rayHit.point);
            if (m_rayHit.collider.collider.transform.root.CompareTag("Player"))
            {
                ShowGunLine(m_rayHit.point);
                Instantiate(m_beingShotBloodPrefab[Random.Range(0, m_beingShotBloodPrefab.Length)], m_rayHit.point, m_rayHit.transform.rotation);
                PlayerHealth playerHealth = m_rayHit.collider.GetComponentInParent<PlayerHealth>();
                if (m_gunType == GunType.sniperRifle)
                {
                    damage = playerHealth.GetStartHealthHealthPoint() * 0.05f;
                    playerHealth.TakeDamage(damage);
                }
                else
                {
                    playerHealth.TakeDamage(damage);
                }
                if (m_currentBulletNum <= 0)
                {
                    StartCoroutine(m_move.ChangeMagazine());
                    return;
                }
            }
            else if (m_rayHit.collider.collider.transform.root.CompareTag("mercenary"))
            {
                ShowGunLine(m_rayHit.point);
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                MercenaryHealth mercenaryHealth = m_rayHit.collider.transform.root.GetComponentInParent<MercenaryHealth>();
                mercenaryHealth.TakeDamage(damage, m_ray.direction);
                if (m_currentBulletNum <= 0)
                {
                    StartCoroutine(m_move.ChangeMagazine());
                    return;
                }
            }
            else if (m_rayHit.collider.collider.transform.root.CompareTag("MercenaryRobot"))
            {
                ShowGunLine(m_rayHit.point);
                Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                MercenaryRobotHealth mercenaryRobotHealth = m_rayHit.collider.transform.root.GetComponent<MercenaryRobotHealth>();
                mercenaryRobotHealth.TakeDamage(damage);
                if (m_currentBulletNum <= 0)
                {
                    StartCoroutine(m_move.ChangeMagazine());
                    return;
                }
            }
            else if (m_rayHit.collider.collider.transform.CompareTag("Shelter"))
            {
                if (m_rayHit.collider.GetComponent<ShelterHealth>() != null)
                {
                    m_rayHit.collider.GetComponent<ShelterHealth>().TakeDamage(damage, m_ray.direction, m_rayHit.point);
                }
                GameObject shotShelterParticle = Instantiate(m_shotShelterParticle) as GameObject;
                shotShelterParticle.transform.position = m_rayHit.point;
                if (m_currentBulletNum <= 0)
                {
                    StartCoroutine(m_move.ChangeMagazine());
                    return;
                }
            }
            else
            {
                // Kept as a copy because ShootFoot overwrites m_rayHit, and the original point is
                // needed for the bullet hole.
                RaycastHit hit = m_rayHit;
                // Needs m_bodyPosition, which Shoot sets before calling this method.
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

    /// <summary>
    /// Plays the gun sound, spends a bullet and fires at the movement component's current target. A
    /// player target gets a rolled body part; any other target gets a single raycast.
    /// </summary>
    public void Shoot()
    {
        if (m_gunType == GunType.rifle || m_gunType == GunType.submachineGun)
        {
            // The rifle sound is not restarted while playing, so automatic fire sounds continuous;
            // sniper and shotgun sounds restart on every shot.
            if (!m_gunSound[1].isPlaying)
            {
                m_gunSound[1].Play();
            }
        }
        else if (m_gunType == GunType.sniperRifle)
        {
            m_gunSound[2].Play();
        }
        else if (m_gunType == GunType.shotGun)
        {
            m_gunSound[3].Play();
        }
        // The bullet is spent before the target check, so a shot with no target still uses ammo.
        m_currentBulletNum--;
        GameObject target = m_move.m_target;
        if (target == null)
        {
            return;
        }
        m_shotNum++;
        if (m_shotNum % 6 == 0)
        {
            StrayBulletAudioManager.instance.Play();
        }
        // Turns only around the vertical axis by keeping its own height, so the body stays
        // upright.
        transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
        if (target.CompareTag("Player"))
        {
            if (target.GetComponent<PlayerMovementsF>() == null)
            {
                return;
            }
            m_bodyPosition = target.GetComponent<PlayerMovementsF>().m_bodyPosition;
            float randomNum = Random.value;
            ShootBodyPosition matchPosition = ShootBodyPosition.none;
            // The comparisons are strict, so a draw exactly on a bound or above the right-foot
            // total matches no part and the default case fires nothing; e.g. with head 0.1 and
            // left arm 0.2, a draw of 0.25 picks the left arm.
            if (randomNum > 0 && randomNum < m_hitHeadRate)
            {
                matchPosition = ShootBodyPosition.head;
            }
            else if (randomNum > m_hitHeadRate && randomNum < m_hitLeftUpperArmRate)
            {
                matchPosition = ShootBodyPosition.leftUpperArm;
            }
            else if (randomNum > m_hitLeftUpperArmRate && randomNum < m_hitRightUpperArmRate)
            {
                matchPosition = ShootBodyPosition.rightUpperArm;
            }
            else if (randomNum > m_hitRightUpperArmRate && randomNum < m_hitSpineRate)
            {
                matchPosition = ShootBodyPosition.spine;
            }
            else if (randomNum > m_hitSpineRate && randomNum < m_hitLeftFootRate)
            {
                matchPosition = ShootBodyPosition.leftFoot;
            }
            else if (randomNum > m_hitLeftFootRate && randomNum < m_hitRightFootRate)
            {
                matchPosition = ShootBodyPosition.rightFoot;
            }
            switch (matchPosition)
            {
                case ShootBodyPosition.head:
                    // Only the head uses m_headShotDamage; every other part uses m_damage.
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
        }
        else
        {
            // Aims at the target's pivot plus 0 to 0.5 sideways and 1 or 2 units up, since the
            // integer Range(1, 3) yields 1 or 2.
            m_ray = new Ray(m_muzzle.transform.position, target.transform.position - m_muzzle.transform.position + new Vector3(Random.Range(0.0f, 0.5f), Random.Range(1, 3), 0));
            if (Physics.Raycast(m_ray, out m_rayHit, Mathf.Infinity, ~(1 << m_leagueLayer)))
            {
                // The tracer is drawn for any hit, but only the tags below take damage, and there
                // is no foot fallback here.
                ShowGunLine(m_rayHit.point);
                Debug.DrawLine(m_ray.origin, m_rayHit.point);
                if (m_rayHit.collider.collider.transform.root.CompareTag("mercenary"))
                {
                    Instantiate(m_bulletHole, m_rayHit.point, m_rayHit.transform.rotation);
                    MercenaryHealth mercenaryHealth = m_rayHit.collider.transform.root.GetComponentInParent<MercenaryHealth>();
                    mercenaryHealth.TakeDamage(m_damage, m_ray.direction);
                }
                else if (m_rayHit.collider.collider.transform.root.CompareTag("MercenaryRobot"))
                {
                    MercenaryRobotHealth mercenaryRobotHealth = m_rayHit.collider.transform.root.GetComponent<MercenaryRobotHealth>();
                    mercenaryRobotHealth.TakeDamage(m_damage);
                    // Robots get a metal particle instead of the bullet hole used for mercenaries.
                    GameObject shotMetalParticle = Instantiate(m_shotMetalParticle) as GameObject;
                    shotMetalParticle.transform.position = m_rayHit.point;
                }
                else if (m_rayHit.collider.collider.transform.CompareTag("Shelter"))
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
    /// Spawns a tracer at the current gun's flash point, facing the hit point.
    /// </summary>
    private void ShowGunLine(Vector3 position)
    {
        GameObject gunLineCreate = Instantiate(m_gunFireLine) as GameObject;
        gunLineCreate.transform.position = m_gunFire[(int)m_gunType].transform.position;
        gunLineCreate.transform.LookAt(position);
    }
    /// <summary>
    /// Hides every gun model and flash, skipping null slots, whichever gun is active.
    /// </summary>
    public void HideGun()
    {
        for (int i = 0; i < m_gun.Length; i++)
        {
            if (m_gun[i] != null)
            {
                m_gun[i].SetActive(false);
            }
        }
        for (int i = 0; i < m_gunFire.Length; i++)
        {
            if (m_gunFire[i] != null)
            {
                m_gunFire[i].SetActive(false);
            }
        }
    }
    //敌人死亡的时候需要关闭所有的声音
    public void GunSoundStop()
    {
        // Stops the same four sources that Update stops when not shooting.
        for (int i = 0; i < 4; i++)
        {
            if (m_gunSound[i] != null)
            {
                m_gunSound[i].Stop();
            }
        }
    }
}
