/*
 * Tracks kills in a streak, lights a row of sprites that grows with the count, hides them after
 * Disappear_time, and zeroes the counts once Killintg_time passes without another Active call.
 * Active records each kill, Update runs both timers, and the static instance lets other code call
 * in. Best counts are passed to FightUIManager.
 */
using UnityEngine;

/// <summary>
/// 连杀
/// </summary>
public class LianSha : MonoBehaviour
{
    public GameObject LianShaObj;
    public GameObject BaoTouObj;
    public GameObject[] LSSprites = new GameObject[5];
    public GameObject[] BTSprites = new GameObject[5];
    /// <summary>
    /// LSNum counts every kill in the streak, including IsBaoTou ones; BTNum counts only IsBaoTou
    /// kills.
    /// </summary>
    public int LSNum = 0;
    public int BTNum = 0;
    public bool Is_BaoTou = false;
    public float Disappear_time;
    public float Killintg_time;
    private float i_Killing_time = 0.0f;
    private float i_Disappear_time = 0.0f;
    public bool Is_Active = false;
    public bool Is_Killing = false;

    public static LianSha instance;

    private int m_maxKillNum;
    private int m_maxHeadShotNum;
    /// <summary>
    /// Unlike BTNum, this count is never reset.
    /// </summary>
    private int m_headShotTimes;

	// Use this for initialization
	void Start ()
    {
        instance = this;
        m_maxKillNum = 0;
        m_maxHeadShotNum = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Is_Active)
        {
            i_Disappear_time += Time.deltaTime;

            // Hiding turns all sprites off, but the counts survive until the streak timer runs
            // out, so a kill soon after still extends the row.
            if (i_Disappear_time >= Disappear_time)
            {
                Is_Active = false;
                DisActive();
                LianShaObj.SetActive(false);
                BaoTouObj.SetActive(false);
            }
        }

        if (Is_Killing)
        {
            i_Killing_time += Time.deltaTime;
            if (i_Killing_time >= Killintg_time)
            {
                Is_Killing = false;
                LSNum = 0;
                BTNum = 0;
            }
        }
	}

    public void Active(bool IsBaoTou)
    {
        if (!IsBaoTou)
        {
            BaoTouObj.SetActive(false);
            LSNum++;
            // The row starts on the second kill: LSNum 2 gives n 0 and lights index 0, LSNum 6 or
            // more lights all five, and LSNum 1 gives n -1 and lights none.
            int n = LSNum - 2;
            if (n >= 4)
            {
                n = 4;
            }
            Is_Killing = true;
            i_Killing_time = 0.0f;
            // This only turns sprites on; only DisActive turns them off.
            for (int i = 0; i <= n && i <= 4; i++)
            {
                LSSprites[i].SetActive(true);
            }
            LianShaObj.SetActive(true);
            i_Disappear_time = 0.0f;
            Is_Active = true;
        }
        else
        {
            // 爆头次数
            m_headShotTimes++;
            // Passes 5 and the running total of IsBaoTou kills.
            FightUIManager.instance.SetStarNum((int)StarRequirment.headShot, m_headShotTimes);

            LianShaObj.SetActive(false);
            LSNum++;
            BTNum++;
            int n = BTNum - 2;
            if (n >= 4)
            {
                n = 4;
            }
            Is_Killing = true;
            i_Killing_time = 0.0f;
            for (int i = 0; i <= n && i <= 4; i++)
            {
                BTSprites[i].SetActive(true);
            }
            BaoTouObj.SetActive(true);
            i_Disappear_time = 0.0f;
            Is_Active = true;
        }

        // 最大杀人数
        if (LSNum > m_maxKillNum)
        {
            m_maxKillNum = LSNum;
            // Passes 4 and the new best streak, only when it improves.
            FightUIManager.instance.SetStarNum((int)StarRequirment.killEnemyContiously, m_maxKillNum);
        }

        // 最大爆头数
        if (BTNum > m_maxHeadShotNum)
        {
            // This best is not passed on and is read only through GetMaxHeadShotNum.
            m_maxHeadShotNum = BTNum;
        }
    }

    public int GetMaxKillNum()
    {
        return m_maxKillNum;
    }

    public int GetMaxHeadShotNum()
    {
        return m_maxHeadShotNum;
    }


    public void DisActive()
    {
        for (int i = 0; i < 5; i++)
        {
            LSSprites[i].SetActive(false);
            BTSprites[i].SetActive(false);
        }
    }
}
