using UnityEngine;

/// <summary>
/// Action time to show.物体依次出现的时间
/// </summary>
public class ActionTimeToShow : MonoBehaviour 
{
	int m_currentNum;//当前时间序号
	public float[] m_time;//出现的时间
	
	public void SetCurrentNum(int i)
	{
		m_currentNum = i;
	}
	
	public int GetCurrentNum()
	{
		return m_currentNum;
	}
}
