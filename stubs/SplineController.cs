// Stand-in for the missing spline library's SplineController: a Catmull-Rom curve through the points' positions.
using UnityEngine;

/// <summary>
/// A uniform Catmull-Rom curve through the positions of mTransforms, closed back to the first point when
/// AutoClose. Every segment takes an equal share of the parameter, so point k sits at k / segments, where
/// segments is the point count when closed and one less when open: the callers' phase of 1/N (closed) or
/// 1/(N-1) (open) per point relies on that. getPoint takes that parameter, 0 to 1 over the whole curve
/// (wrapped when closed, clamped when open); getPointAtTime takes a time, 0 to Duration (default 1), over the
/// whole curve. Setup snapshots the points (the children of SplineRoot when mTransforms is empty) and, when
/// its argument is true, puts this object at the curve's start.
/// </summary>
public class SplineController : MonoBehaviour
{
	public GameObject SplineRoot;
	public Transform[] mTransforms = new Transform[0];
	public bool AutoClose;
	public float Duration = 1f;

	private Vector3[] m_points;
	private Transform[] m_builtFrom;
	private bool m_builtClosed;

	public void Setup(bool moveToStart)
	{
		if ((mTransforms == null || mTransforms.Length == 0) && SplineRoot != null)
		{
			Transform root = SplineRoot.transform;
			mTransforms = new Transform[root.childCount];
			for (int i = 0; i < mTransforms.Length; i++)
			{
				mTransforms[i] = root.GetChild(i);
			}
		}
		if (mTransforms == null)
		{
			mTransforms = new Transform[0];
		}
		m_points = new Vector3[mTransforms.Length];
		for (int i = 0; i < m_points.Length; i++)
		{
			m_points[i] = mTransforms[i] != null ? mTransforms[i].position : Vector3.zero;
		}
		m_builtFrom = mTransforms;
		m_builtClosed = AutoClose;
		if (moveToStart && m_points.Length > 0)
		{
			transform.position = m_points[0];
		}
	}

	/// <summary>
	/// The position at time t, 0 to Duration over the whole curve.
	/// </summary>
	public Vector3 getPointAtTime(float t)
	{
		return getPoint(Duration > 0f ? t / Duration : 0f);
	}

	/// <summary>
	/// The position at parameter t, 0 to 1 over the whole curve; point k is at k / segments.
	/// </summary>
	public Vector3 getPoint(float t)
	{
		if (m_points == null || m_builtFrom != mTransforms || m_builtClosed != AutoClose)
		{
			Setup(false);
		}
		int n = m_points.Length;
		if (n == 0)
		{
			return transform.position;
		}
		if (n == 1)
		{
			return m_points[0];
		}
		int segments = AutoClose ? n : n - 1;
		t = AutoClose ? Mathf.Repeat(t, 1f) : Mathf.Clamp01(t);
		float u = t * segments;
		int i = Mathf.Min((int)u, segments - 1);
		float f = u - i;
		Vector3 p1 = m_points[i];
		Vector3 p2 = m_points[(i + 1) % n];
		Vector3 p0 = PointBefore(i);
		Vector3 p3 = PointBefore(i + 3);
		// Uniform Catmull-Rom: passes through p1 at f = 0 and p2 at f = 1.
		float f2 = f * f;
		float f3 = f2 * f;
		return 0.5f * ((2f * p1) + (p2 - p0) * f + (2f * p0 - 5f * p1 + 4f * p2 - p3) * f2 + (3f * p1 - p0 - 3f * p2 + p3) * f3);
	}

	// The point at index k - 1: wrapped when closed, mirrored past the ends when open.
	Vector3 PointBefore(int k)
	{
		int n = m_points.Length;
		int j = k - 1;
		if (AutoClose)
		{
			return m_points[((j % n) + n) % n];
		}
		if (j < 0)
		{
			return 2f * m_points[0] - m_points[1];
		}
		if (j >= n)
		{
			return 2f * m_points[n - 1] - m_points[n - 2];
		}
		return m_points[j];
	}
}
