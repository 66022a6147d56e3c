/*
 * Holds inspector-set chances of a shot hitting the head, each shoulder, the hips or each foot, or
 * missing.
 */
using UnityEngine;

public class EnemyHitRate : MonoBehaviour {

    [Tooltip("打到头部的概率")]
    public float m_hitHead;                 //打到头部的概率
    [Tooltip("打到左肩的概率")]
    public float m_hitLeftArm;
    [Tooltip("打到右肩的概率")]
    public float m_hitRightArm;
    [Tooltip("打到臀部的概率")]
    public float m_hitSpine;
    [Tooltip("打到左脚的概率")]
    public float m_hitLeftFootRate;
    [Tooltip("打到右脚的概率")]
    public float m_hitRightFootRate;
    [Tooltip("打不中的概率")]
    public float m_none;

}
