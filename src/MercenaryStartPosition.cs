/*
 * Holds a mercenary's level, starting health and armor, set in the inspector; it has no behaviour.
 */
using UnityEngine;

public class MercenaryStartPosition : MonoBehaviour
{
	[TooltipAttribute("佣兵等级")] public int m_degree;                  //佣兵等级
	[TooltipAttribute("佣兵初始血量")] public int m_health;
	[TooltipAttribute("佣兵护甲")] public float m_arm;
}
