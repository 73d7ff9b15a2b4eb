/*
 * Stateless helpers for Unity vectors and quaternions: component-wise abs and clamp, degree-based
 * angles, an arbitrary perpendicular, twist extraction about an axis, and means of vectors and
 * quaternions, the latter normalizing a hemisphere-aligned sum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class VectorHelper {
	public static Vector3 Abs(this Vector3 v) {
		return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
	}
	
	public static float Dot(this Vector3 op1, Vector3 op2) {
		return Vector3.Dot(op1, op2);
	}
	
	public static Vector3 Cross(this Vector3 op1, Vector3 op2) {
		return Vector3.Cross(op1, op2);
	}
	
	public static Vector2 Angle(float a) {
		// 2Pi/360
		a = a * 0.0174532924f;
		// Converts degrees to a unit direction with y negated, so 90 gives roughly (0, -1).
		return new Vector2(Mathf.Cos(a), -Mathf.Sin(a));
	}
	
	public static float Angle(Vector3 v1, Vector3 v2) {
		// Unsigned degrees in [0, 180] via atan2(|v1×v2|, v1·v2); both terms share the length
		// factor, so no normalization is needed.
		return 180 / Mathf.PI * Mathf.Atan2(Vector3.Magnitude(Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2));
	}

	// Signed angle between v1 and v2 around a principal axis
	public static float Angle(Vector3 v1, Vector3 v2, Vector3 axis) {
		v1 = v1.normalized;
		v2 = v2.normalized;
		axis = axis.normalized;

		// Sign follows whether v1×v2 points along axis: right to up about forward gives 90, about
		// back gives -90.
		return Mathf.Atan2(Vector3.Dot(Vector3.Cross(v1, v2), axis), Vector3.Dot(v1, v2)) * (180/Mathf.PI);
	}

	public static float SignedAngle(Vector2 from, Vector2 to) {
		// Angle of the offset to - from, not between the vectors.
		return SignedAngle(to - from);
	}

	public static float SignedAngle(this Vector2 v) {
		// Negated atan2, so (1, 0) gives 0 and (0, 1) gives -90.
		return - Mathf.Atan2(v.y, v.x) * (180 / Mathf.PI);
	}
	
	public static Vector3 Clamp(Vector3 value, Vector3 min, Vector3 max) {
		return new Vector3(Mathf.Clamp(value.x, min.x, max.x), Mathf.Clamp(value.y, min.y, max.y), Mathf.Clamp(value.z, min.z, max.z));
	}
	
	public static bool Approximately(Vector3 a, Vector3 b) {
		return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
	}

	public static Vector3 AnOrthogonal(this Vector3 v) {
		Vector3 f = Vector3.Cross(v, Vector3.right);
		Vector3 r = Vector3.Cross(v, Vector3.up);

		// Keeps the longer of the two crosses, so v = right still yields r = forward.
		return f.sqrMagnitude > r.sqrMagnitude ? f : r;
	}

	public static Quaternion AlignedComponent(this Quaternion q, Vector3 axis) {
		// Rotates a perpendicular of axis by q, flattens it onto the plane of axis, and returns
		// the rotation between the two, which turns about axis.
		Vector3 trueAxis = AnOrthogonal(axis);
		Vector3 transformedAxis = Vector3.Exclude(axis, q * trueAxis);
		return Quaternion.FromToRotation(trueAxis, transformedAxis);
	}
		
	public static Vector2 Average(this IEnumerable<Vector2> source) {
		Vector2 sum = Vector2.zero;
		int count = 0;
		
		foreach (Vector2 v in source) {
			sum += v;
			count++;
		}
		
		// An empty source leaves count at zero, giving NaN components; the other Average overloads
		// behave the same.
		return sum / count;
	}
		
	public static Vector2 Average2<T>(this IEnumerable<T> source, System.Func<T,Vector2> selector) {
		Vector2 sum = Vector2.zero;
		int count = 0;
		
		foreach(T t in source) {
			sum += selector.Invoke(t);
			count++;
		}
		
		return sum / count;
	}
	
	public static Vector3 Average(this IEnumerable<Vector3> source) {
		Vector3 sum = Vector3.zero;
		int count = 0;
		
		foreach (Vector3 v in source) {
			sum += v;
			count++;
		}
		
		return sum / count;
	}
	
	public static Vector3 Average3<T>(this IEnumerable<T> source, System.Func<T,Vector3> selector) {
		Vector3 sum = Vector3.zero;
		int count = 0;
		
		foreach(T t in source) {
			sum += selector.Invoke(t);
			count++;
		}
		
		return sum / count;
	}
	
	public static Vector4 Average(this IEnumerable<Vector4> source) {
		Vector4 sum = Vector4.zero;
		int count = 0;
		
		foreach (Vector4 v in source) {
			sum += v;
			count++;
		}
		
		return sum / count;
	}
	
	public static Vector4 Average4<T>(this IEnumerable<T> source, System.Func<T,Vector4> selector) {
		Vector4 sum = Vector4.zero;
		int count = 0;
		
		foreach(T t in source) {
			sum += selector.Invoke(t);
			count++;
		}
		
		return sum / count;
	}
	
	// http://wiki.unity3d.com/index.php/Averaging_Quaternions_and_Vectors
	public static Quaternion Average(params Quaternion[] quats) {
		return quats.AsEnumerable().Average();
	}
	
	// http://wiki.unity3d.com/index.php/Averaging_Quaternions_and_Vectors
	// Get an average (mean) from more then two quaternions (with two, slerp would be used).
	// Note: this only works if all the quaternions are relatively close together.
	public static Quaternion Average(this IEnumerable<Quaternion> quats) {
		// With the zero start the first Dot is 0, so the first rotation is subtracted; harmless,
		// as q and -q are one rotation.
		Quaternion cumulative = new Quaternion (0, 0, 0, 0);
		
		foreach (Quaternion newRot in quats)
		{ 
			// Flips each input into the running sum's hemisphere so q and -q do not cancel.
			if (Quaternion.Dot (newRot, cumulative) > 0f) {
				cumulative.x += newRot.x; 
				cumulative.y += newRot.y; 
				cumulative.z += newRot.z; 
				cumulative.w += newRot.w; 
			}
			else
			{
				cumulative.x -= newRot.x; 
				cumulative.y -= newRot.y; 
				cumulative.z -= newRot.z; 
				cumulative.w -= newRot.w; 
			}
		}

		var mag = Mathf.Sqrt (cumulative.x * cumulative.x + cumulative.y * cumulative.y + cumulative.z * cumulative.z + cumulative.w * cumulative.w);

		// A near-zero sum, from empty input or cancelling rotations, returns identity instead of
		// dividing.
		if(mag > .0001) {
			cumulative.x /= mag; 
			cumulative.y /= mag; 
			cumulative.z /= mag; 
			cumulative.w /= mag;
		} else {
			cumulative = Quaternion.identity;
		}

		return cumulative;
	}
}
