/*
 * Hides each object in m_wantShow at start, then on one shared timer activates it whenever the
 * timer passes the current entry of its ActionTimeToShow.m_time, stepping to the next entry each
 * time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Action show.曲线运动物体在到达曲线起始点或结束点时，触发该物体，让其出现，消失等
/// </summary>
public class ActionShow : MonoBehaviour 
{
	public GameObject[] m_wantShow;
	float m_timerShow;
	ArrayList m_showArr = new ArrayList();
	
	void Start()
	{
		for (int i = 0; i < m_wantShow.Length; i ++)
		{
			m_wantShow[i].SetActive(false);
			m_wantShow[i].GetComponent<ActionTimeToShow>().SetCurrentNum(0);
			m_showArr.Add(m_wantShow[i]);
		}
	}
	
	void Update()
	{
		if (m_showArr.Count > 0)
		{
			m_timerShow += Time.deltaTime;
			for (int i = 0; i < m_showArr.Count; i ++)
			{
				
				int curNum = ((GameObject) m_showArr[i]).GetComponent<ActionTimeToShow>().GetCurrentNum();
				if (m_timerShow > ((GameObject)m_showArr[i]).GetComponent<ActionTimeToShow>().m_time[curNum])
				{
					((GameObject) m_showArr[i]).SetActive(true);
					curNum ++;
					if (curNum >= ((GameObject)m_showArr[i]).GetComponent<ActionTimeToShow>().m_time.Length)
					{
						// Removing shifts later items down, so i is stepped back to visit the next
						// one; removing the last item ends the loop.
						if (i == m_showArr.Count - 1)
						{
							m_showArr.RemoveAt(i);
							break;//由于数组已经被改变
						}
						else
						{
							m_showArr.RemoveAt(i);
							i --;
						}
					}
					else
					{
						((GameObject) m_showArr[i]).GetComponent<ActionTimeToShow>().SetCurrentNum(curNum);
					}
				}
			}
		}
	}
}
