/*
 * Moves a point along the spline held in spline at a pace set by distance rather than by the
 * spline's own parameter. Init samples the spline at splinePointCount evenly spaced parameter
 * steps and stores each step's straight-line length, so the path is treated as a chain of short
 * segments. The two lookup methods walk that chain with a cursor (index and curSForSpline) that
 * persists between calls, so distances must be asked for in non-decreasing order after each Init.
 * keepKind picks whether the result stays on the curve, follows straight chords, or bypasses the
 * table entirely.
 */
using UnityEngine;


public class yunsuSpline : MonoBehaviour
{
    public int splinePointCount;

    /// <summary>
    /// Entry i is the distance from sample i-1 to sample i; entry 0 is always 0, so every entry
    /// after it is a segment length.
    /// </summary>
    [HideInInspector] public float[] curSplinePoint;

    public SplineController spline;

    [HideInInspector] public float sForSpline;
    /// <summary>
    /// Total length of all segments before index; only ever grows until Init resets it.
    /// </summary>
    [HideInInspector] public float curSForSpline;
    [HideInInspector] public int index;

    [HideInInspector] public Vector3 curPosition;// 记录最后位置，在spline长度超出范围时，需要返回最后一个point的位置

    public enum KeepKind { NONE, SPLINE, SPEED }// 使用哪种方式对齐spline：spline，速度，或者不做任何处理

    public KeepKind keepKind = KeepKind.SPLINE;// 对齐方式

    /// <summary>
    /// Must run before any position query; calling it again rebuilds the table and rewinds the
    /// cursor to the start.
    /// </summary>
    public void Init()
    {
        spline.Setup(false);

        // 初始化静态点的值
        sForSpline = 0;
        curSForSpline = 0;
        curSplinePoint = new float[splinePointCount];
        Debug.Log(curSplinePoint.Length);
        Vector3 lastSplinePoint = spline.getPoint(0f);// 上一个点的值
        index = 0;// 记录当前的索引位置
        // Samples are taken at parameters i/(splinePointCount-1), e.g. 0, 1/3, 2/3, 1 for 4
        // points, and sForSpline ends as the sum of the lengths.
        for (int i = 0; i < splinePointCount; i++)
        {
            if (i != 0)
            {
                curSplinePoint[i] = (Vector3.Distance(spline.getPoint((1f / (splinePointCount - 1)) * i), spline.getPoint((1f / (splinePointCount - 1)) * (i - 1))));
                sForSpline += curSplinePoint[i];
            }
            else
            {
                curSplinePoint[i] = 0;
            }
        }
    }

    /// <summary>
    /// Example with lengths [0,2,3,5]: curS 3 skips index 0 and 1 (total 2), stops at index 2,
    /// leftover 1 of 3 gives 1/9, so the parameter is 1/3 + 1/9 = 4/9, a third of the way through
    /// the curved segment.
    /// </summary>
    private Vector3 GetPositionKeepSpline(float curS)
    {
        while (index < splinePointCount)
        {
            // Because the cursor never moves back, a smaller curS than an earlier call still
            // resolves inside the current or a later segment.
            if (curSForSpline + curSplinePoint[index] > curS)
            {
                float sscur = curS - curSForSpline;
                float offsetInSegment = sscur / curSplinePoint[index];
                offsetInSegment = (1f / (splinePointCount - 1)) * offsetInSegment;
                curPosition = spline.getPoint((1f / (splinePointCount - 1)) * (index - 1) + offsetInSegment);
                break;
            }
            else
            {
                curSForSpline = curSForSpline + curSplinePoint[index];
                index++;
                if (index > splinePointCount - 1)
                {
                    // Past the last segment the end of the spline is returned, and later calls
                    // return this cached curPosition without entering the loop.
                    curPosition = spline.getPoint(spline.Duration);// 超出最后返回的位置
                    break;
                }
            }
        }
        return curPosition;
    }

    private Vector3 GetPositionKeepSpeed(float curS)
    {
        while (index < splinePointCount)
        {
            if (curSForSpline + curSplinePoint[index] > curS)
            {
                // Instead of asking the curve for a parameter, this steps the leftover distance
                // along the straight direction from sample index-1 toward sample index, so equal
                // distances give equal steps.
                curPosition = (Vector3.Normalize(spline.getPoint((1f / (splinePointCount - 1)) * index) - spline.getPoint((1f / (splinePointCount - 1)) * (index - 1))) * (curS - curSForSpline)) + spline.getPoint((1f / (splinePointCount - 1)) * (index - 1));
                break;
            }
            else
            {
                curSForSpline = curSForSpline + curSplinePoint[index];
                index++;
                if (index > splinePointCount - 1)
                {
                    curPosition = spline.getPoint(spline.Duration);// 超出最后返回的位置
                    break;
                }
            }
        }
        return curPosition;
    }

    // 返回某个速度和时间的值
    public Vector3 GetPositionWithSpeedAndTime(float speed, float time)
    {
        switch (keepKind)
        {
            case KeepKind.NONE:
                // NONE ignores the segment table and speed, stretching the spline's duration to
                // its total length and sampling it by time alone.
                spline.Duration = sForSpline;
                return spline.getPointAtTime(time);
            case KeepKind.SPEED://保持速度，spline都不变化
                return GetPositionKeepSpeed(speed * time);
            case KeepKind.SPLINE://保持spline，速度改变
                return GetPositionKeepSpline(speed * time);
        }
        // Only reached for a keepKind outside the enum; Debug.Break pauses the editor.
        Debug.LogError("please check your KeepKind, is wrong");
        Debug.Break();
        return spline.getPointAtTime(0f);// 返回spline的第一个点
    }

    // 返回某个路程点的值
    public Vector3 GetPositionWithDistance(float distance)
    {
        // NONE has no case here, so it falls through to the error path.
        switch (keepKind)
        {
            case KeepKind.SPEED://保持速度，spline都不变化
                return GetPositionKeepSpeed(distance);
            case KeepKind.SPLINE://保持spline，速度改变
                return GetPositionKeepSpline(distance);
        }
        Debug.LogError("please check your KeepKind, is wrong");
        Debug.Break();
        return spline.getPointAtTime(0f);// 返回spline的第一个点
    }
}
