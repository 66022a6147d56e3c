using UnityEngine;

/// <summary>
/// Action start point info.每个动作开始的起始点信息
/// </summary>
public class ActionStartPointInfo : ActionPathPointInfo 
{
	public HumanType m_humanType;//人类类型
	
	public GameObject m_iObject;//要动态生成的物体
	public Transform m_nextObjectInfo;//下一个物体的信息
	public float m_nextObjectCreateTime;//下一个物体的创建时间
	
	public bool m_isEndAvaliable;//本动作完成是否有效,如果不是有效的，那么到达最后一点的时候，该物体消失并该销毁
	
	//曲线特有
	public bool m_isOpenSpline;//是否创建曲线运动.在删除提示，死亡，和上车时用到
	public bool m_isSplineClose;//曲线是否时关闭的
}
