/*
 * Numeric helpers for step snapping, squaring, angle wrapping, smallest-magnitude selection and
 * inclusive range tests.
 */
using UnityEngine;

public static class Math2
{
	public static float Round(float value, float step) {
		// Snaps to the nearest multiple of step: 7 with step 5 gives Round(1.4) * 5 = 5.
		return Mathf.Round(value / step) * step;
	}
	public static float Square(float a) {
		return a * a;
	}
	
	public static int Square(int a) {
		return a * a;
	}
	
	public static float NormalizeAngle(float value) {
		// Wraps into (-180, 180]: 190 becomes -170 and -180 becomes 180.
		while(value > 180f)
			value -= 360f;
		
		while(value <= -180)
			value += 360f;
		
		return value;
	}

	public static float MagMin(float a, float b) {
		// Equal magnitudes return b.
		return Mathf.Abs(a) < Mathf.Abs(b) ? a : b;
	}
	
	public static int MagMin(int a, int b) {
		return Mathf.Abs(a) < Mathf.Abs(b) ? a : b;
	}

	public static int MagMin(params int[] p) {
		return p.MinBy(Mathf.Abs);
	}

	public static float MagMin(params float[] p) {
		return p.MinBy(Mathf.Abs);
	}

	public static bool InRange<T>(T x, T min, T max) where T : System.IComparable {
		return x.CompareTo(min) >= 0 && x.CompareTo(max) <= 0;
	}
}
