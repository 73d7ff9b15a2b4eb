/*
 * Exercises the shared helper libraries. A Widgets component draws GUI2 and GUILayout2 controls
 * each GUI pass, and the inherited commands click them or type into them. The remaining tests call
 * the enumerable, list, math, vector, Unity-extension and filter helpers directly with small
 * inputs whose results are worked out by hand. The widget tests step one frame before clicking, so
 * that the drawn controls exist on Engine.Screen for the commands to find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LibraryTests : RobotTest
{
	// Draws the widgets under test in its OnGUI
	class Widgets : MonoBehaviour
	{
		/// <summary>
		/// Set right after AddComponent and before any frame runs, so OnGUI never finds it unset.
		/// </summary>
		public Action draw;

		void OnGUI()
		{
			// Runs on every GUI pass, so the delegate both draws the controls and collects their
			// answers.
			draw();
		}
	}

	[Fact]
	public void WidgetsAnswerClicks()
	{
		// The delegate writes these captured locals; the flags accumulate with |=, so a true
		// returned on any single pass sticks.
		bool pressed = false, on = false, turnedOn = false;
		int picked = 0;
		string tool = "one", cell = "a", laidCell = "a";
		new GameObject("Widgets").AddComponent<Widgets>().draw = delegate
		{
			pressed |= GUI2.Button(new Rect(0, 0, 100, 20), new GUIContent("Go"));
			on = GUI2.Toggle(new Rect(0, 30, 100, 20), on, new GUIContent("On"));
			// DeltaToggle gets the state that the On toggle holds, and the test expects clicking
			// Delta never to report a turn-on.
			turnedOn |= GUI2.DeltaToggle(new Rect(0, 60, 100, 20), on, new GUIContent("Delta"));
			// "click Pick" opens the list, and "click B" then picks index 1.
			picked = GUI2.ComboBox(new Rect(200, 0, 100, 20), picked, "Pick", new GUIContent[] { new GUIContent("A"), new GUIContent("B") });
			GUI2.ListToolbar(new Rect(400, 0, 200, 20), ref tool, new string[] { "one", "two" }, GUI.skin.FindStyle("button"));
			GUI2.ListSelectionGrid(new Rect(0, 300, 200, 40), ref cell, new string[] { "a", "b" }, 1, GUI.skin.FindStyle("toggle"));
			GUILayout.BeginArea(new Rect(400, 300, 200, 100));
			GUILayout2.ListSelectionGrid(ref laidCell, new string[] { "a", "c" }, 2, GUI.skin.FindStyle("toggle"));
			GUILayout.EndArea();
		};
		// One frame draws the widgets so that their labels exist for the click commands.
		commands.Step(1);
		Run("click Go", "click On", "click Delta", "click Pick", "click B", "click two", "click b", "click c");
		Assert.True(pressed);
		Assert.True(on);
		Assert.False(turnedOn);
		Assert.Equal(1, picked);
		Assert.Equal("two", tool);
		Assert.Equal("b", cell);
		Assert.Equal("c", laidCell);
	}

	// Text and password fields without a style take the skin's text field
	[Fact]
	public void TextFieldsWithoutAStyleTakeTheSkins()
	{
		string[] texts = new string[] { "", "", "", "" };
		new GameObject("Widgets").AddComponent<Widgets>().draw = delegate
		{
			texts[0] = GUI2.TextField(new Rect(0, 0, 100, 20), texts[0]);
			texts[1] = GUI2.PasswordField(new Rect(0, 30, 100, 20), texts[1], '*');
			GUILayout.BeginArea(new Rect(200, 0, 100, 100));
			texts[2] = GUILayout2.TextField(texts[2]);
			texts[3] = GUILayout2.PasswordField(texts[3], '*');
			GUILayout.EndArea();
		};
		commands.Step(1);
		// The clicks go to points inside each field; the layout fields stack from the top of the
		// area at x 200.
		Run("click 5 5", "type a", "click 5 35", "type b", "click 205 5", "type c", "click 205 25", "type d");
		Assert.Equal(new string[] { "a", "b", "c", "d" }, texts);
		// All four fields draw with the skin's textfield style, the password fields included.
		Assert.Equal(4, Engine.Screen.Count(s => s.style == "textfield"));
	}

	// MaxBy, MaxIndex, Expand and the signed angle answer through InputController and IRSeeker, IndexOf through ListToolbar
	[Fact]
	public void Enumerable2Results()
	{
		int[] numbers = new int[] { 3, -7, 5 };
		// -7 is the smallest value, at index 1.
		Assert.Equal(1, numbers.MinIndex());
		// Pairwise products: 3*1, -7*-2 = 14, 5*0.
		Assert.Equal(new int[] { 3, 14, 0 }, numbers.Zip(new int[] { 1, -2, 0 }, (a, b) => a * b).ToArray());
		// 3*3 + (-7)*(-2) + 5*0 = 9 + 14.
		Assert.Equal(9 + 14, numbers.InnerProduct(new int[] { 3, -2, 0 }));
		Assert.Equal(new int[] { 1, 2, 3 }, new int[][] { new int[] { 1, 2 }, new int[] { 3 } }.SelectMany().ToArray());
		// Sorting after the seeded shuffle checks only that the same elements come back, not their
		// order.
		Assert.Equal(new int[] { -7, 3, 5 }, numbers.Shuffle(new System.Random(1)).OrderBy(n => n).ToArray());
	}

	[Fact]
	public void ListExtensionsMonadAndOperators()
	{
		List<int> list = new List<int> { 1, 2, 3 };
		// SetAdd skips 2, which is already present, and appends 4.
		list.SetAdd(2);
		list.SetAdd(4);
		Assert.Equal(new int[] { 1, 2, 3, 4 }, list);
		// ShiftLeft(1) drops the first item and pads the end with 0; ShiftRight(2) then pads the
		// front with two zeros, giving {0, 0, 2, 3}.
		list.ShiftLeft(1);
		Assert.Equal(new int[] { 2, 3, 4, 0 }, list);
		list.ShiftRight(2);
		Assert.Equal(new int[] { 0, 0, 2, 3 }, list);
		int a = 1, b = 2;
		ListExtensions.Swap(ref a, ref b);
		Assert.Equal(new int[] { 2, 1 }, new int[] { a, b });
		// W runs the action and returns the same list.
		Assert.Same(list, list.W(l => l.Add(9)));
		Assert.Equal(9, list.Last());
		Assert.Equal(new float[] { 5, -1, 6 }, new float[] { Operators.Sum(2f, 3f), Operators.Difference(2f, 3f), Operators.Multiply(2f, 3f) });
	}

	[Fact]
	public void Math2Results()
	{
		// 0.8 / 0.25 = 3.2, which rounds to 3 steps, so 0.75.
		Assert.Equal(0.75f, Math2.Round(0.8f, 0.25f));
		// 190 wraps to -170 and -180 maps to 180, so results lie in (-180, 180].
		Assert.Equal(-170f, Math2.NormalizeAngle(190));
		Assert.Equal(180f, Math2.NormalizeAngle(-180));
		// Returns the argument with the smallest magnitude and keeps its sign.
		Assert.Equal(-2, Math2.MagMin(5, -2, 3));
		Assert.Equal(9, Math2.Square(-3));
		// Both bounds are inclusive: 3 is in [1, 3].
		Assert.True(Math2.InRange(3, 1, 3));
		Assert.False(Math2.InRange(0.5f, 1f, 3f));
	}

	[Fact]
	public void VectorHelperResults()
	{
		Assert.Equal(90f, VectorHelper.Angle(Vector3.forward, -Vector3.right), 3);
		Assert.Equal(-90f, new Vector2(0, 1).SignedAngle(), 3);
		Assert.Equal(0f, Vector3.Dot(new Vector3(1, 2, 3).AnOrthogonal(), new Vector3(1, 2, 3)), 4);
		// Taking the component about the x axis recovers the 30 degree x rotation from the
		// combined rotation.
		Quaternion aligned = (Quaternion.Euler(30, 0, 0) * Quaternion.Euler(0, 20, 10)).AlignedComponent(Vector3.right);
		Assert.Equal(Quaternion.Euler(30, 0, 0).eulerAngles, aligned.eulerAngles);
		Assert.Equal(new Vector3(1, 2, 3), new Vector3(-1, 2, -3).Abs());
		Assert.Equal(new Vector3(0, 1, 2), new Vector3[] { Vector3.zero, new Vector3(0, 2, 4) }.Average());
		// Clamping (3, -1, 0) into the unit box gives (1, 0, 0).
		Assert.True(VectorHelper.Approximately(new Vector3(1, 0, 0), VectorHelper.Clamp(new Vector3(3, -1, 0), Vector3.zero, Vector3.one)));
		// Averaging yaws of 10 and 30 degrees gives 20.
		Quaternion turn = VectorHelper.Average(Quaternion.Euler(0, 10, 0), Quaternion.Euler(0, 30, 0));
		Assert.Equal(20f, turn.eulerAngles.y, 3);
	}

	[Fact]
	public void UnityExtensionsResults()
	{
		Rect a = new Rect(0, 0, 10, 10), b = new Rect(5, 5, 10, 10);
		// The overlap runs from 5 to 10 on both axes.
		Assert.Equal(new Rect(5, 5, 5, 5), a.Intersection(b));
		// Rectangles that do not meet give a zero-size rect at (20, 20).
		Assert.Equal(new Rect(20, 20, 0, 0), a.Intersection(new Rect(20, 20, 5, 5)));
		Assert.Equal(new Rect(5, 5, 10, 10), a.RelativeTo(b));
		Assert.Equal(new Rect(0, 0, 15, 15), a.Union(b));
		Bounds box = new Bounds(Vector3.zero, new Vector3(1, 2, 3));
		// Volume 1*2*3 = 6; the surface is 2*(1*2 + 2*3 + 1*3) = 22.
		Assert.Equal(6f, box.Volume());
		Assert.Equal(22f, box.SurfaceArea());
		Assert.True(box.Contains(new Bounds(Vector3.zero, Vector3.one)));
		Assert.False(box.Contains(new Bounds(Vector3.zero, Vector3.one * 2)));
		// The corners (-1, 0, 1) and (1, 2, -1) span a box centred at (0, 1, 0) with size 2 on
		// each axis.
		Assert.Equal(new Bounds(new Vector3(0, 1, 0), new Vector3(2, 2, 2)), new Vector3[] { new Vector3(-1, 0, 1), new Vector3(1, 2, -1) }.EncapsulatePoints());
		GameObject parent = new GameObject("parent");
		parent.AddComponent<BoxCollider>();
		GameObject child = new GameObject("child");
		child.transform.parent = parent.transform;
		child.transform.position = new Vector3(1, 0, 0);
		// One parent gives a depth of 1.
		Assert.Equal(1, child.transform.GetHierarchyDepth());
		Assert.Same(parent.GetComponent<BoxCollider>(), child.FindComponentInAncestors<BoxCollider>());
		Assert.Same(child.transform, parent.transform.FindInChildren("child"));
		// The child's bounds are moved by its position (1, 0, 0).
		Assert.Equal(new Bounds(new Vector3(1, 0, 0), Vector3.one), child.transform.TransformBounds(new Bounds(Vector3.zero, Vector3.one)));
		// The GUI y axis is flipped, so screen y 10 becomes 590, which implies a 600 pixel screen
		// height.
		Assert.Equal(new Vector2(10, 590), GUIUtility2.ScreenToGUIPoint(new Vector3(10, 10, 0)));
	}

	// Sequences of different lengths pair up to the shorter; a rotated box keeps all its corners; no renderers, no bounds
	[Fact]
	public void UnevenSequencesRotatedBoundsAndEmptyObjects()
	{
		// Zip stops at the shorter sequence: 3*1 and 7*-2, with 5 dropped.
		Assert.Equal(new int[] { 3, -14 }, new int[] { 3, 7, 5 }.Zip(new int[] { 1, -2 }, (a, b) => a * b).ToArray());
		// The extra 4 is ignored: 3*1 + 7*(-2).
		Assert.Equal(3 - 14, new int[] { 3, 7 }.InnerProduct(new int[] { 1, -2, 4 }));
		Transform turned = new GameObject("turned").transform;
		turned.rotation = Quaternion.Euler(0, 45, 0);
		// Turning a unit box 45 degrees about y widens x and z to cos45 + sin45 = sqrt(2), while y
		// stays 1.
		Vector3 diagonal = new Vector3(Mathf.Sqrt(2), 1, Mathf.Sqrt(2));
		Bounds unit = new Bounds(Vector3.zero, Vector3.one);
		// Unity's == on Vector3 compares approximately, which absorbs the float error of sqrt(2).
		Assert.True(diagonal == turned.TransformBounds(unit).size);
		Assert.True(diagonal == turned.InverseTransformBounds(unit).size);
		GameObject body = new GameObject("body");
		// An object with no renderers gives the default Bounds.
		Assert.Equal(new Bounds(), body.CalculateLocalBounds());
		turned.parent = body.transform;
		turned.gameObject.AddComponent<MeshRenderer>();
		turned.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		turned.GetComponent<MeshFilter>().sharedMesh.bounds = unit;
		// The body's local bounds take in the child's rotated mesh, so they have the same diagonal
		// size.
		Assert.True(diagonal == body.CalculateLocalBounds().size);
	}

	[Fact]
	public void FiltersSmoothTheirInput()
	{
		Filters.FIR fir = new Filters.FIR(2);
		Filters.IIR iir = new Filters.IIR(0.5);
		Filters.TimedFIR timed = new Filters.TimedFIR(0.05);
		Filters.WeightedFIR weighted = new Filters.WeightedFIR(0.1);
		Filters.TimedIIR halving = new Filters.TimedIIR(0.04);
		foreach (double datum in new double[] { 4, 2, 6 })
		{
			// Each push comes one frame after the last, so the time-based filters see time pass
			// between samples.
			commands.Step(1);
			fir.push(datum);
			iir.push(datum);
			timed.push(datum);
			weighted.push(datum);
		}
		Assert.Equal(4, fir.get());
		Assert.Equal(4, iir.get());
		Assert.Equal(240, timed.get(), 3);
		// Ten more frames with no push bring the timed filter back to 0.
		commands.Step(10);
		Assert.Equal(0, timed.get());
		Assert.Equal(6, weighted.get());
		halving.push(8);
		commands.Step(2);
		halving.push(0);
		// Two frames between pushes of 8 and 0 leave half of 8.
		Assert.Equal(4, halving.get(), 3);
	}
}
