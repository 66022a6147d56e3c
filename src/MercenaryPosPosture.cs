/*
 * Holds a per-waypoint flag that MercenaryMove.Start copies into m_isHide.
 */
using UnityEngine;

public class MercenaryPosPosture : MonoBehaviour
{
    [Tooltip("勾选了，佣兵跑到点位就一直蹲着")]
    public bool m_isHide;
}
