/*
 * Inspector data for one mission: its mode, boss and minions, kill count, the cover point the
 * player reaches, and three boss-spawn rules (timed, on a death, by count). Each rule pairs a flag
 * with its value.
 */
using UnityEngine;

public class MissionInfo : MonoBehaviour
{
	[Tooltip("当前mission的类型")]
	public MissionMode m_missionMode;
	
	public Transform m_boss;

	[Tooltip("需要击杀敌兵总数，若在boss模式下调节此项，代表杀了多少小怪后才出现boss")]
	public  int m_enemyNum; 
	public  int m_belongToBossNum;
	
	[Tooltip("隶属于boss的小怪")]
	public  Transform[] m_belongToBoss;

	[Tooltip("玩家跑到哪个掩体后面")]
	public int m_thePointNumPlayerBeing;

	public  bool m_isTimeGenerateBoss;
	public  float m_afterTimeGenerateBoss;

	public bool m_isDeathGenerateBoss;
	public Transform m_whichDeath;

	public bool m_isNumGenerateBoss;
	public int m_numToGenerateBoss;

	[Tooltip("第一个敌人")]
	public Transform m_firstEnemy;
}
