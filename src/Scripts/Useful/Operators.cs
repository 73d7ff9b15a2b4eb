/*
 * Named overloads of addition, subtraction and multiplication for double, float and int, usable as
 * method groups wherever a delegate is needed.
 */
using UnityEngine;

public static class Operators
{
	public static double Sum(double a, double b) { return a + b; }
	public static float Sum(float a, float b) { return a + b; }
	public static int Sum(int a, int b) { return a + b; }

	public static double Difference(double a, double b) { return a - b; }
	public static float Difference(float a, float b) { return a - b; }
	public static int Difference(int a, int b) { return a - b; }

	public static double Multiply(double a, double b) { return a * b; }
	public static float Multiply(float a, float b) { return a * b; }
	public static int Multiply(int a, int b) { return a * b; }
}
