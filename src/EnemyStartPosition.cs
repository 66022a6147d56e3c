/*
 * Holds one spawn point's enemy settings: when and which enemy appears next (by time or on death),
 * score, type, gun, abilities, level, health, armor, name, icon, buff, colour, robot info and a
 * kill-count condition.
 */
using UnityEngine;

/// <summary>
/// 传入enemy的开始位置脚本
/// </summary>
public class EnemyStartPosition : MonoBehaviour
{
    [Tooltip(("过多长时间产生下一个敌人"))]
    public float m_timeToGenerateNextEnemy;
    [Tooltip(("过一段时间产生的敌人是哪个"))]
    public Transform m_timeEnemy;
    [Tooltip(("是否是当前敌人死亡产生下一个敌人"))]
    public bool m_isDeathToGenerateNextEnemy = false;
    [Tooltip(("死亡后多久产生下一个敌人"))]
    public float m_afterDeathTimeToGenerateEnemy;
    [Tooltip(("死亡触发产生的敌人是哪个"))]
    public Transform m_deathEnemy;
    public int m_enmeyScore;//消灭该敌人得到该分数
    public HumanType m_myType;
    /// <summary>
    /// EnemyShoot.SetGun reads this and treats submachineGun as rifle.
    /// </summary>
    public GunType m_gunType;
    public bool m_isCanCure;
    public bool m_isCanBomb;
    public bool m_isCanRocket;
    [Tooltip(("敌人等级"))]
    public int m_degree;
    [Tooltip(("敌人血量"))]
    public int m_health;
    [Tooltip(("敌人护甲"))]
    public float m_arm;
    [Tooltip(("敌人姓名"))]
    public string m_name;//姓名
    [Tooltip(("头上对应符号"))]
    public PicType m_headPic;//头上对应符号
    [Tooltip(("小怪掉落buff"))]
    public BuffType m_buff;//掉落buff
    [Tooltip(("名字的颜色"))]
    public Color m_color;//小怪颜色信息
    public EnemyRobotStartInfo m_robotInfo;
    /// <summary>
    /// 小怪产生条件
    /// </summary>
    [Tooltip(("死了多少个敌人才会产生这个敌人"))]
    public int m_afterNumCreateThisEnemy;

}
