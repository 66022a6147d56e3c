/*
 * Static geometry, interpolation, aiming and quaternion helpers that keep no state between calls,
 * except one static union that InvSqrt writes on every call. Most methods are independent; the
 * projection helpers reuse PointPlaneDistance, both CalculateIntersection overloads feed their
 * quadratic into SolveQuadratic, and the squad path needs GetSquadIntermediate run on neighbouring
 * keys first, whose results GetQuatSquad then blends through the custom Slerp, GetQuatLog and
 * GetQuatExp.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class MathUtils
{
	#region Quaternion helper functions
	/// <summary>
	/// Takes the third column as the forward axis and the second as up, so the translation column
	/// and any scale are ignored.
	/// </summary>
	public static Quaternion QuaternionFromMatrix(Matrix4x4 m) { 
		return Quaternion.LookRotation(m.GetColumn(2), m.GetColumn(1)); 
	}
	#endregion

	public static Vector3 LineIntersection(Vector3 a1, Vector3 a2, Vector3 b1, Vector3 b2) {
		return a1 + (b1-a1) * 0.5F;
	}

	/// <summary>
	/// Quadratic Bernstein form; for example t = 0.5 gives 0.25·p0 + 0.5·p1 + 0.25·p2, and t
	/// outside [0,1] extrapolates.
	/// </summary>
	public static Vector3 BezierInterpolation(Vector3 p0, Vector3 p1, Vector3 p2, float t) {
		return Mathf.Pow(1-t, 2) * p0 + 2 * (1-t) * t * p1 + Mathf.Pow(t, 2) * p2;
	}

	/*
		Catmull-Rom Cubic Spline interpolation (Hermite form)
		
		Name         = Uniform Cardinal - Catmull-Rom
		Continuity   = C1
		Local Control= 4 Points
		Interpolating
		Splits spline into two Bezier curves, with 2 control vectors
		See: http://mathworld.wolfram.com/CatmullRomSpline.html
		x = 0.5 for Catmul-Rom
	*/
	public static Vector3 CubicInterpolation(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float x) {
		// Horner form of the cubic: x = 0 gives p1 and x = 1 collapses to p1 + (p2 - p1) = p2, so
		// the curve runs from p1 to p2 with p0 and p3 only shaping it.
		return p1 + 0.5f * x*(p2 - p0 + x*(2.0f*p0 - 5.0f*p1 + 4.0f*p2 - p3 + x*(3.0f*(p1 - p2) + p3 - p0)));
	}

	// distance to plane
	//  PLANES:
	//	planeNormal is the plane normal. For an XY plane, this would be ( 0, 0, 1 )
	//	planePoint is any point on the plane. For an XY plane located 5 units up the Z axis, this would be ( 0, 0, 5 )
	// POINTS:
	//	point is the test point, such as the mouse position, or a vertex to be transformed

	public static float PointPlaneDistance(Vector3 point, Vector3 planeNormal, Vector3 planePoint) {
	    // Signed result, scaled by the normal's length; for example normal (0,0,1), planePoint
	    // (0,0,5) and point (1,2,8) give -5 + 8 = 3, positive on the side the normal faces.
	    float offset = Vector3.Dot(-planeNormal, planePoint);
	    return Vector3.Dot(point, planeNormal) + offset;
	}

	public static Vector4 PlaneEquation(Vector3 planeNormal, Vector3 planePoint) {
		// Packs (n, -n·p) so that dotting it with (x, y, z, 1) gives the same value as
		// PointPlaneDistance.
		Vector4 plane = planeNormal;
		plane.w = Vector3.Dot(-planeNormal, planePoint);
		return plane;
	}

	public static Vector3 InsideUnitHemisphere() {
		return InsideUnitHemisphere(Vector3.up);
	}

	public static Vector3 InsideUnitHemisphere(Vector3 up) {
		// Scales the unit direction by its cosine to up, so the length shrinks toward the rim and a
		// sample below the plane is flipped above it.
		Vector3 direction = UnityEngine.Random.insideUnitSphere;
		return Vector3.Dot(direction, up) * direction.normalized;
	}


	// REFLECTION MATRIX:
	//	planeVector is the plane formula ax+by+cz+d = 0
	//	Produces a matrix that can be used to determine  the normal of p after being reflected
	//	By mirroring the plane in the surface you're testing, you can get the exact reflected incoming vectors
	//	This is especially useful for situations like recursively reflective surfaces
	public static Matrix4x4 CalculateReflectionMatrix(Vector4 plane) {
		Matrix4x4 reflectionMat;
		reflectionMat = new Matrix4x4();
	    // Builds I - 2nnᵀ with translation -2dn from a plane as made by PlaneEquation; the normal
	    // must be unit length. For example the plane y = 0, or (0,1,0,0), gives m11 = -1 and
	    // leaves x and z alone.
	    reflectionMat.m00 = (1f - 2f*plane[0]*plane[0]); 
	    reflectionMat.m01 = ( -2f*plane[0]*plane[1]); 
	    reflectionMat.m02 = ( -2f*plane[0]*plane[2]); 
	    reflectionMat.m03 = ( -2f*plane[3]*plane[0]);

	    reflectionMat.m10 = ( -2f*plane[1]*plane[0]); 
	    reflectionMat.m11 = (1f - 2f*plane[1]*plane[1]); 
	    reflectionMat.m12 = ( -2f*plane[1]*plane[2]); 
	    reflectionMat.m13 = ( -2f*plane[3]*plane[1]);

	    reflectionMat.m20 = ( -2f*plane[2]*plane[0]); 
	    reflectionMat.m21 = ( -2f*plane[2]*plane[1]); 
	    reflectionMat.m22 = (1f - 2f*plane[2]*plane[2]); 
	    reflectionMat.m23 = ( -2f*plane[3]*plane[2]);

	    reflectionMat.m30 = 0f; 
	    reflectionMat.m31 = 0f;
	    reflectionMat.m32 = 0f;
	    reflectionMat.m33 = 1f;

	    return reflectionMat;
	}

	public static Vector3 PointPlaneProjection(Vector3 point, Vector3 planeNormal, Vector3 planePoint) {
	    float distance = PointPlaneDistance(point, planeNormal, planePoint);
		// Lands exactly on the plane only for a unit-length normal, since distance is measured in
		// normal lengths; in the example above the point (1,2,8) projects to (1,2,5).
		return point - planeNormal * distance;
	}

	public static Vector3 CubicHermitSpline(Vector3 p0, Vector3 m0, Vector3 p1, Vector3 m1, float t) {
    	float t3 = t*t*t;
		float t2 = t*t;
		// Hermite basis: t = 0 gives p0 and t = 1 gives p1, while m0 and m1 act as the end
		// tangents.
		return (2*t3 - 3*t2 + 1) * p0 + (t3 - 2*t2 + t) * m0 + (-2*t3 + 3*t2) * p1 + (t3 - t2) * m1;
	}

	/*	Bezier as given no this Great Wikipedia example: http://upload.wikimedia.org/wikipedia/en/e/e5/Bezierg3.gif */
	public static Vector3 BezierDeCasteljau(Vector3 p0, Vector3 tangentP0, Vector3 tangentP1, Vector3 p1, float t) {
		// Three levels of lerp between the four points, the last of which gives the cubic Bezier
		// point; t = 0 returns p0 and t = 1 returns p1.
		Vector3 t00 = Vector3.Lerp(p0, tangentP0, t);
		Vector3 t10 = Vector3.Lerp(tangentP0, tangentP1, t);
		Vector3 t11 = Vector3.Lerp(tangentP1, p1, t);
		Vector3 t01 = Vector3.Lerp(t00, t10, t);
		Vector3 t02 = Vector3.Lerp(t10, t11, t);
		return Vector3.Lerp(t01, t02, t);
	}

	/*	Given a point p, find out how far between A and B p is */
	public static Vector3 ProjectPointToLineSegment(Vector3 A, Vector3 B, Vector3 p, out float t) {
	    Vector3 c = B - A;
		float sqrLength = Vector3.Dot(c, c);
		Vector3 d = p - A;
	    // The out value is never clamped; for A = (0,0,0), B = (10,0,0) and p = (15,3,0), t is 1.5
	    // and B is returned. If A equals B, sqrLength is zero.
	    t = Vector3.Dot(d, c) / sqrLength;

		// inside AB
		if (t >= 0 && t <= 1)	return A + t * c;
		// projection of P is on the extension of AB
		if (t < 0) return A;
		if (t > 1) return B;

		// Reached only when t is NaN, since NaN fails every comparison above.
		return A + t * c;
	}

	/* Simplified version. t out doesn't include clamping -- Use with caution */
	public static float ProjectPointToLineSegmentAndReturnT(Vector3 A, Vector3 B, Vector3 p) {
	    Vector3 c = B - A;
	    float sqrLength = c.sqrMagnitude;
	    Vector3 d = p - A;
	    // Returns the raw parameter, so values below 0 or above 1 mean the projection lies beyond
	    // A or B.
	    return Vector3.Dot(d, c) / sqrLength;
	}

	/* Simplified version. t out doesn't include clamping -- Use with caution */
	public static Vector3 ProjectPointToLineSegmentWithoutClamping(Vector3 A, Vector3 B, Vector3 p) {
	    Vector3 c = B - A;
		float sqrLength = Vector3.Dot(c, c);
		Vector3 d = p - A;
	    float t = Vector3.Dot(d, c) / sqrLength;

		return A + t * c;
	}

	public static Vector3 ProjectPointToLineSegmentIgnoringY(Vector3 A, Vector3 B, Vector3 p, out float t) {
	    Vector3 c = B - A;
		// Only x and z enter t, but the returned point still interpolates y between A and B.
		float sqrLength = c.x*c.x + c.z*c.z;
		Vector3 d = p - A;
	    t = (d.x*c.x + d.z*c.z) / sqrLength;

		// inside AB
		if (t >= 0 && t <= 1)	return A + t * c;
		// projection of P is on the extension of AB
		if (t < 0) return A;
		if (t > 1) return B;

		return A + t * c;
	}

	public static float ProjectPointToLineSegmentIgnoringYAndReturnT(Vector3 A, Vector3 B, Vector3 p) {
	    Vector3 c = B - A;
	    float sqrLength = c.x*c.x + c.z*c.z;
	    Vector3 d = p - A;
	    return (d.x*c.x + d.z*c.z) / sqrLength;
	}

	/* Simplified version. t out doesn't include clamping -- Use with caution */
	public static Vector3 ProjectPointToLineSegmentIgnoringYWithoutClamping(Vector3 A, Vector3 B, Vector3 p) {
	    Vector3 c = B - A;
		float sqrLength = c.x*c.x + c.z*c.z;
		Vector3 d = p - A;
	    float t = (d.x*c.x + d.z*c.z) / sqrLength;

		return A + t * c;
	}

    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n) {
    	// Result lies in degrees within (-180, 180], signed by which side of n the cross product
    	// falls; for example v1 = right, v2 = forward and n = up give -90.
    	return Mathf.Atan2(
		        Vector3.Dot(n, Vector3.Cross(v1, v2)),
		        Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
	}

	public static float SqrMagnitude(float dx, float dy) {
		return dx * dx + dy * dy;
	}

	//---------------------
	// PROBABILITY
	//---------------------
	public static float RandomSign()
	{
		return UnityEngine.Random.value < 0.5f ? -1f : 1f;
	}

	public static Bounds NewBounds(Vector3 center, Vector3 size)
	{
		size.x = Mathf.Abs(size.x);
		size.y = Mathf.Abs(size.y);
		size.z = Mathf.Abs(size.z);

		return new Bounds(center, size);
	}

	public static bool CalculateIntersection(Vector2 srcPos, Vector2 targetPos, 
		Vector2 targetVelocity, float firingSpeed, out Vector2 shootAtPosition)
	{
		float diffX = targetPos.x - srcPos.x;
		float diffY = targetPos.y - srcPos.y;
		float VXt = targetVelocity.x;
		float VYt = targetVelocity.y;
		
		// Solves |diff + v·t| = speed·t, which expands to (v·v - speed²)t² + 2(v·diff)t +
		// diff·diff = 0.
		float a = VXt * VXt + VYt * VYt - firingSpeed * firingSpeed;
		float b = 2.0f * (VXt * diffX + VYt * diffY);
		float c = diffX * diffX + diffY * diffY;

		var roots = MathUtils.SolveQuadratic(a, b, c);

		if (roots != null)
		{
			float root1 = roots[0], root2 = roots[1];

	        // The earliest positive time is wanted. For example, a stationary target at (10,0)
	        // with speed 5 gives a = -25, b = 0, c = 100 and roots 2 and -2, so -2 is dropped, t =
	        // 2, and the aim point is the target itself.
	        float t = Mathf.Min(root1, root2);

	        if (t < 0)
	            t = Mathf.Max(root1, root2);

	        if (t > 0)
	        {
				shootAtPosition.x = targetPos.x + targetVelocity.x * t;
				shootAtPosition.y = targetPos.y + targetVelocity.y * t;

				return true;
	        }
		}
		shootAtPosition = Vector2.zero;
		return false;
	}

	public static bool CalculateIntersection(Vector3 srcPos, Vector3 targetPos, 
		Vector3 targetVelocity, float firingSpeed, out Vector3 shootAtPosition)
	{
		float diffX = targetPos.x - srcPos.x;
		float diffY = targetPos.y - srcPos.y;
		float diffZ = targetPos.z - srcPos.z;
		float VXt = targetVelocity.x;
		float VYt = targetVelocity.y;
		float VZt = targetVelocity.z;
		
		// Same equation as the 2D overload with the z terms added.
		float a = VXt * VXt + VYt * VYt + VZt * VZt - firingSpeed * firingSpeed;
		float b = 2.0f * (VXt * diffX + VYt * diffY + VZt * diffZ);
		float c = diffX * diffX + diffY * diffY + diffZ * diffZ;

		var roots = MathUtils.SolveQuadratic(a, b, c);

		if (roots != null)
		{
			float root1 = roots[0], root2 = roots[1];

	        float t = Mathf.Min(root1, root2);

	        if (t < 0)
	            t = Mathf.Max(root1, root2);

	        if (t > 0)
	        {
				shootAtPosition.x = targetPos.x + targetVelocity.x * t;
				shootAtPosition.y = targetPos.y + targetVelocity.y * t;
				shootAtPosition.z = targetPos.z + targetVelocity.z * t;

				return true;
	        }
		}
		shootAtPosition = Vector2.zero;
		return false;
	}

	public static float[] SolveQuadratic(float a, float b, float c)
	{
		float[] roots = null;
		// When a is near zero, the equation is linear and its single root is returned twice; all
		// coefficients near zero give {0, 0}, and a constant with no t term gives null.
		if (Mathf.Abs(a) < 1e-6)
		{
			if (Mathf.Abs(b) < 1e-6) //b=0
			{
				if (Mathf.Abs(c) < 1e-6)
					roots = new float[2]{0, 0}; //Any root
				else
					roots = null;
			}
			else
				roots = new float[2]{-c / b, -c / b};
		}	
		else
		{
			float det = b * b - 4 * a *c;

			// A negative discriminant leaves roots null, meaning no real solution. The pair is
			// ordered (-b - √det, -b + √det) over 2a, so for a negative a the first root is the
			// larger.
			if (det >= 0)
			{
				det = Mathf.Sqrt(det);
				float im_a = 2 * a;
				roots = new float[2] {(-b -det)/im_a, (-b + det)/im_a};	
			}
		}
		return roots;
	}
	
	public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
		// Returns from unchanged when the two are equal or the step is zero.
		if (from != to && maxDegreesDelta != 0)
			return Quaternion.RotateTowards(from, to, maxDegreesDelta);
		else
			return from;
	}

    /// <summary>
    /// Gradually changes a value towards a desired goal over time.
    /// </summary>
    /// <param name="current">The current position.</param>
    /// <param name="target">The position we are trying to reach.</param>
    /// <param name="currentVelocity">The current velocity, this value is modified by the function every time you call it.</param>
    /// <param name="smoothTime">Approximately the time it will take to reach the target. A smaller value will reach the target faster.</param>
    /// <param name="maxSpeed">Optionally allows you to clamp the maximum speed.</param>
    public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed) {
		return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
	}

    /// <summary>
    /// Gradually changes a value towards a desired goal over time.
    /// </summary>
    /// <param name="current">The current position.</param>
    /// <param name="target">The position we are trying to reach.</param>
    /// <param name="currentVelocity">The current velocity, this value is modified by the function every time you call it.</param>
    /// <param name="smoothTime">Approximately the time it will take to reach the target. A smaller value will reach the target faster.</param>
    public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
		return SmoothDamp(current, target, ref currentVelocity, smoothTime, Mathf.Infinity, Time.deltaTime);
	}

	// A small wrapper around Mathf.SmoothDamp that will skip updates if there is no lag (if deltaTime is zero or negative)
    public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
       	// A zero or negative step returns current without touching currentVelocity.
       	if (deltaTime <= 0) {
			return current;
		}

        return Mathf.SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, deltaTime);
    }


	/// <summary>
	/// Unclamped, so t outside [0,1] extrapolates.
	/// </summary>
	public static Vector3 Lerp(Vector3 from, Vector3 to, float t) {
		return new Vector3(
			from.x + (to.x - from.x) * t,
			from.y + (to.y - from.y) * t,
			from.z + (to.z - from.z) * t
			);
	}
	
	public static Vector2 Lerp(Vector2 from, Vector2 to, float t) {
		return new Vector2(
			from.x + (to.x - from.x) * t,
			from.y + (to.y - from.y) * t
			);
	}
	
	public static float Lerp(float from, float to, float t) {
		return from + (to - from) * t;
	}
	
	public static Color32 Lerp(Color32 a, Color32 b, float t) {
		// Casting to byte truncates; for example r going from 0 to 255 at t = 0.5 gives 127.5,
		// which becomes 127.
		return new Color32(
			(byte)(a.r + (b.r - a.r) * t),
			(byte)(a.g + (b.g - a.g) * t),
			(byte)(a.b + (b.b - a.b) * t),
			(byte)(a.a + (b.a - a.a) * t)
			);
	}

	public static float GetMaxComponent(Vector3 v) {
		// On ties the later component wins, since only strict greater-than picks x or y.
		if (v.x > v.y) { 
			if (v.x > v.z) 
				return v.x;
			else
				return v.z;
		} else if (v.y > v.z) {
			return v.y;
		} else {
			return v.z;
		}
	}

    // returns a random array of integers (indices), where the values of the array differ
    public static int[] RandomArrayInRange(int min, int max) {
        // Fills min..max-1 in order, so min = 3 and max = 6 give [3,4,5]; Random.Range with ints
        // excludes its upper bound, so 6 to 8 random pair swaps follow, and a pair may swap an
        // element with itself.
        int[] array = new int[max - min];
        for (int i = min; i < max; ++i) {
            array[i - min] = i;
        }

        int randCount = UnityEngine.Random.Range(array.Length * 2, array.Length * 3);

        for (int i = 0; i < randCount; i++) {
            int x = UnityEngine.Random.Range(0, array.Length);
            int y = UnityEngine.Random.Range(0, array.Length);

            int temp = array[x];
            array[x] = array[y];
            array[y] = temp;
        }

        return array;
    }


	public static Color SmoothStep(Color from, Color to, float t) {
		// Eases the blend weight so the colour change starts and ends slowly.
		float l = Mathf.SmoothStep(0, 1, t);
		return from * (1 - l) + to * l;
	}

	#region FASTMATH
	// sqrt(2) = 1.414213f
	// 1 / sqrt(2) = 0.707106f
	// fast inverse square root
	[StructLayout(LayoutKind.Explicit)]
    private struct FastInverseUnion
    {
        [FieldOffset(0)]
         public int ival;
 
       [FieldOffset(0)]
        public float fval;
    }
    
    private static FastInverseUnion fast;
 
    /// <summary>
    /// Reinterprets the float's bits as an int through the overlapping fields, shifts and subtracts
    /// from the constant, then applies one Newton step to refine; the result is an approximation of
    /// 1/√x.
    /// </summary>
    public static float InvSqrt(float x)
    {
        fast.fval = x;
        float xhalf = 0.5f*x;
        fast.ival = 0x5f3759df - (fast.ival >> 1);
        x = fast.fval;
        x *= (1.5f - xhalf*x*x);
        return x;
    }
 
    public static void BenchmarkInvSqrt()
        {
        float x = 10;
        float y = 10;
        // Times 100000 iterations of each loop with realtimeSinceStartup; the two loops feed
        // different values back into themselves.
        float st = Time.realtimeSinceStartup;
        for (int i=0;i<100000;i++)
        {
            y = y + Mathf.Sqrt(y);
        }
        float en = Time.realtimeSinceStartup;
        float st2 = Time.realtimeSinceStartup;
        for (int i=0;i<100000;i++)
        {
            x = x + InvSqrt(x);
        }
        float en2 = Time.realtimeSinceStartup;
        Debug.Log("Slow time: " + (en-st) + " Fast time: " + (en2-st2));
    }
	
	public static float GetQuatLength(Quaternion q) {
		return Mathf.Sqrt(q.x*q.x + q.y*q.y + q.z*q.z + q.w*q.w);
	}
	
	public static Quaternion GetQuatConjugate(Quaternion q) {
		return new Quaternion(-q.x, -q.y, -q.z, q.w);
	}
	
	public static Quaternion GetQuatLog(Quaternion q) {
		// For a unit quaternion with w = cos θ, this gives (θ·axis, 0); when |w| is at least 1 or
		// sin θ is tiny, x, y and z are kept as they are and only w is zeroed.
		Quaternion res = q;
		res.w = 0;

		if (Mathf.Abs(q.w) < 1.0f) {
			float theta = Mathf.Acos(q.w);
			float sin_theta = Mathf.Sin(theta);
			if (Mathf.Abs(sin_theta) > 0.0001) {
				float coef = theta/sin_theta;
				res.x = q.x * coef;
				res.y = q.y * coef;
				res.z = q.z * coef;
			}
		}
		return res;
	}
	
	public static Quaternion GetQuatExp(Quaternion q) {
		Quaternion res = q;
		// Inverse of GetQuatLog: a vector part of length θ becomes (sin θ/θ·v, cos θ); near θ = 0
		// the vector part is kept unscaled.
		float theta = Mathf.Sqrt(q.x*q.x + q.y*q.y + q.z*q.z);
		float sin_theta = Mathf.Sin(theta);
		res.w = Mathf.Cos(theta);
		if (Mathf.Abs(sin_theta) > 0.0001) {
			float coef = sin_theta/theta;
			res.x = coef * q.x;
			res.y = coef * q.y;
			res.z = coef * q.z;
		}
		return res;
	}
	
	public static Quaternion GetQuatSquad(float t, Quaternion q0, Quaternion q1, Quaternion a0, Quaternion a1) {
		// h = 2t(1 - t) is zero at both ends, so t = 0 returns q0 and t = 1 returns q1, with a0
		// and a1 only bending the path between them.
		float h = 2*t*(1-t);
		Quaternion q0_ = Slerp(q0, q1, t);
		Quaternion q1_ = Slerp(a0, a1, t);
		return Slerp(q0_, q1_, h);
	}
	
	public static Quaternion GetSquadIntermediate(Quaternion q0, Quaternion q1, Quaternion q2) {
		Quaternion q1Conj = GetQuatConjugate(q1);
		// Computes q1·exp(-(log(q1*·q0) + log(q1*·q2))/4), the control quaternion for key q1 from
		// its neighbours, to be passed as a0 or a1 to GetQuatSquad.
		Quaternion log1 = GetQuatLog(q1Conj * q0);
		Quaternion log2 = GetQuatLog(q1Conj * q2);
		Quaternion logSum = new Quaternion(
			-0.25f * (log1.x + log2.x), 
			-0.25f * (log1.y + log2.y), 
			-0.25f * (log1.z + log2.z), 
			-0.25f * (log1.w + log2.w));
		return q1 * GetQuatExp(logSum);
	}
	
	public static float Ease(float t, float k1, float k2) {
		// 2*k1/pi + k2 - k1 + (1-k2)*2/pi = 1
		float m = 2*k1/Mathf.PI + k2 - k1 + (1-k2)*2/Mathf.PI;
		float p;
		if (t < k1)	p = k1 * (2/Mathf.PI) * (Mathf.Sin(t / k1 * (Mathf.PI / 2) - (Mathf.PI / 2) ) + 1);
		else if (t < k2) p = 2*k1/Mathf.PI + t - k1;
		else p = 2*k1/Mathf.PI + k2 - k1 + (1-k2) * (2 / Mathf.PI) * Mathf.Sin((t-k2) / (1-k2) * (Mathf.PI / 2));
		return p / m;
	}
	
	public static Quaternion Slerp(Quaternion p, Quaternion q, float t) {
		float cosTheta = Quaternion.Dot(p, q);
		Quaternion res;
		if (1 + cosTheta > 0.00001) {
			float k0;
			float k1;
			// Near identical inputs, sin θ is tiny, so plain linear weights replace the sine ratio
			// to avoid dividing by it.
			if (1 - cosTheta > 0.00001) {
				float theta = Mathf.Acos(cosTheta);
				float oneOverSinTheta = 1 / Mathf.Sin(theta);
				k0 = Mathf.Sin((1.0f - t) * theta) * oneOverSinTheta;
				k1 = Mathf.Sin(t * theta) * oneOverSinTheta;
			} else {
				k0 = 1.0f - t;
				k1 = t;
			}
			res.x = k0 * p.x + k1 * q.x;
			res.y = k0 * p.y + k1 * q.y;
			res.z = k0 * p.z + k1 * q.z;
			res.w = k0 * p.w + k1 * q.w;
		} else {
			float k0 = Mathf.Sin((1.0f-t) * Mathf.PI * 0.5f);
			float k1 = Mathf.Sin(t * Mathf.PI * 0.5f);
			
			res.x = k0 * p.x - k1 * p.y;
			res.y = k0 * p.y + k1 * p.x;
			res.z = k0 * p.z - k1 * p.w;
			res.w = k0 * p.w + k1 * p.z;
		}
		return res;
	}
	#endregion
	
}
