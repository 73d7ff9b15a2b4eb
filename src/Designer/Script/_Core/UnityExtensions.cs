/*
 * Adds extension methods over Unity transforms, components, bounds and rects. Downward searches
 * run either breadth-first through AllChildren, which relies on Expand from Enumerable2, or
 * depth-first through the recursive FindComponentsInDescendents. Upward searches follow parents
 * until the root. The bounds helpers take the renderers, colliders or mesh corners those searches
 * find and merge them with the Encapsulate and EncapsulatePoints folds, using Corners to move
 * boxes between local and world space. The rest are small geometry helpers for box volume and
 * area, containment, and rect offset, intersection and union.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using System.Collections;

// UnityEngine-compatible syntax extensions
public static class UnityExtensions
{
	// Descendants and ancestors
	private static Func<Transform, IEnumerable<Transform>> DirectChildren = t => t.Cast<Transform>();

	/// <summary>
	/// The result starts with tr itself, then gives its children level by level, so every child
	/// comes before any grandchild.
	/// </summary>
	public static IEnumerable<Transform> AllChildren (this Transform tr)
	{
		return new Transform[] {tr}.Expand (DirectChildren);
	}

	/// <summary>
	/// Takes the first match in that breadth-first order, which can be tr itself; gives null when
	/// no name matches.
	/// </summary>
	public static Transform FindInChildren (this Transform tr, string name)
	{
		return tr.FindAllInChildren (name).FirstOrDefault ();
	}

	public static IEnumerable<Transform> FindAllInChildren (this Transform tr, string name)
	{
		return tr.AllChildren ().Where (t => t.name == name);
	}

	public static IEnumerable<T> FindComponentsInDescendents<T> (this GameObject go, Func<T, bool> predicate)
	{
		return FindComponentsInDescendents<T> (go.transform, predicate);
	}

	public static IEnumerable<T> FindComponentsInDescendents<T> (this Component co, Func<T, bool> predicate)
	{
		return FindComponentsInDescendents<T> (co.transform, predicate);
	}

	public static IEnumerable<T> FindComponentsInDescendents<T> (this Transform tr, Func<T, bool> predicate)
	{
		// Depth-first pre-order: tr's own matching components come first, then the whole subtree
		// of its first child, then the next child's.
		return tr.GetComponents (typeof(T)).Cast<T> ().Where (predicate) .Concat (tr.Cast<Transform> ().SelectMany (c => c.FindComponentsInDescendents (predicate)));
	}

	public static IEnumerable<T> FindComponentsInAncestors<T> (this GameObject go, Func<T, bool> predicate)
	{
		return FindComponentsInAncestors<T> (go.transform, predicate);
	}

	public static IEnumerable<T> FindComponentsInAncestors<T> (this Component co, Func<T, bool> predicate)
	{
		return FindComponentsInAncestors<T> (co.transform, predicate);
	}

	public static IEnumerable<T> FindComponentsInAncestors<T> (this Transform tr, Func<T, bool> predicate)
	{
		// A root's parent is null, so this ends the upward recursion with an empty tail.
		if (tr == null)
			return Enumerable.Empty<T> ();
		
		// Results run from tr itself up to the root. The recursive calls for the whole parent
		// chain happen as soon as the method is called, not lazily.
		return tr.GetComponents (typeof(T)).Cast<T> ().Where (predicate) .Concat (tr.parent.FindComponentsInAncestors<T>(predicate));
	}

	public static T FindComponentInDescendents<T> (this GameObject go)
	{
		return go.FindComponentsInDescendents<T> ().FirstOrDefault ();
	}

	public static T FindComponentInDescendents<T> (this Component co)
	{
		return co.FindComponentsInDescendents<T> ().FirstOrDefault ();
	}

	public static T FindComponentInDescendents<T> (this Transform tr)
	{
		return tr.FindComponentsInDescendents<T> ().FirstOrDefault ();
	}

	public static IEnumerable<T> FindComponentsInDescendents<T> (this GameObject go)
	{
		return go.transform.FindComponentsInDescendents<T> ();
	}

	public static IEnumerable<T> FindComponentsInDescendents<T> (this Component co)
	{
		return co.transform.FindComponentsInDescendents<T> ();
	}

	// Whoo brute force!!

	public static IEnumerable<T> FindComponentsInDescendents<T> (this Transform tr)
	{
		// Same depth-first order with no filter. GetComponents on tr runs at call time, while the
		// children are visited only as the result is enumerated.
		return tr.GetComponents (typeof(T)).Cast<T> () .Concat (tr.Cast<Transform> ().SelectMany<Transform, T> (FindComponentsInDescendents<T>));
	}

	// Ancestor search

	public static T FindComponentInAncestors<T> (this GameObject go)
	{
		return go.FindComponentsInAncestors<T> ().FirstOrDefault ();
	}

	public static T FindComponentInAncestors<T> (this Component co)
	{
		return co.FindComponentsInAncestors<T> ().FirstOrDefault ();
	}

	public static T FindComponentInAncestors<T> (this Transform tr)
	{
		return tr.FindComponentsInAncestors<T> ().FirstOrDefault ();
	}

	public static IEnumerable<T> FindComponentsInAncestors<T> (this GameObject go)
	{
		return go.transform.FindComponentsInAncestors<T> ();
	}

	public static IEnumerable<T> FindComponentsInAncestors<T> (this Component co)
	{
		return co.transform.FindComponentsInAncestors<T> ();
	}

	public static IEnumerable<T> FindComponentsInAncestors<T> (this Transform tr)
	{
		if (tr == null)
			return Enumerable.Empty<T> ();
		
		// Yields tr's components first, then each parent's in turn, up to the root.
		return tr.GetComponents (typeof(T)).Cast<T> () .Concat (tr.parent.FindComponentsInAncestors<T> ());
	}

	public static int GetHierarchyDepth (this Transform tr)
	{
		// A root returns 0 and a child of a root returns 1.
		int depth = 0;
		while (tr.parent != null) {
			depth++;
			tr = tr.parent;
		}
		return depth;
	}

	// Encapsulating
	
	public static Bounds CalculateColliderBounds (this GameObject go)
	{

		// Only non-trigger colliders count, and their world-space bounds are merged. With none,
		// the result is a zero-size box at the origin.
		IEnumerable<Bounds> bounds = go.FindComponentsInDescendents<Collider> () .Where (c => !c.isTrigger) .Select (r => r.bounds);
		return bounds.Encapsulate ();
	}
	
	public static Bounds CalculateBounds (this GameObject go)
	{
		// Mesh and skinned renderers are gathered separately and then joined, so other Renderer
		// kinds are left out.
		IEnumerable<Renderer> renderers = go.FindComponentsInDescendents<MeshRenderer> ().Cast<Renderer> ();
		renderers = renderers.Concat (go.FindComponentsInDescendents<SkinnedMeshRenderer> () .Cast<Renderer> ());
		Bounds[] bounds = renderers.Select (r => r.bounds).ToArray ();
		return bounds.Encapsulate ();
	}

	public static Bounds CalculateLocalBounds (this GameObject go)
	{

		// A MeshFilter counts only if a MeshRenderer on the same object is present and enabled.
		IEnumerable<Vector3> meshPoints = go.FindComponentsInDescendents<MeshFilter> () .Where (f => {
			MeshRenderer mr = f.GetComponent<MeshRenderer> ();
			return mr != null && mr.enabled;
		}) .SelectMany<MeshFilter, Vector3> (f => f.sharedMesh.bounds.Corners () .Select (c => go.transform.InverseTransformPoint (f.transform.TransformPoint (c))));

		// HACK!!!
		IEnumerable<Vector3> skinMeshPoints = go.FindComponentsInDescendents<SkinnedMeshRenderer> () .Where (r => r.enabled) .SelectMany<SkinnedMeshRenderer, Vector3> (r => r.sharedMesh.bounds.Corners () .Select (c => go.transform.InverseTransformPoint (r.transform.TransformPoint (c))));

		// With no qualifying meshes, EncapsulatePoints receives an empty sequence and returns a
		// zero-size box at the origin.
		return meshPoints.Concat (skinMeshPoints) .EncapsulatePoints ();
	}

	public static Bounds EncapsulatePoints (this IEnumerable<Vector3> points)
	{
		// Seeding with a zero-size box at the first point keeps the origin out of the result. For
		// example, points (1,1,1) and (3,2,1) give centre (2,1.5,1) and size (2,1,0). The sequence
		// is enumerated twice.
		Bounds bounds = new Bounds (points.FirstOrDefault (), Vector3.zero);
		foreach (Vector3 point in points)
			bounds.Encapsulate (point);
		return bounds;
	}
	
	public static Bounds TransformBounds (this Transform transform, Bounds local)
	{
		// The result is the axis-aligned world box around all eight transformed corners, so a
		// rotation can enlarge it. For example, a unit cube turned 45° about y becomes about 1.414
		// wide in x and z.
		Vector3 minCorner = transform.TransformPoint (local.min);
		Vector3 maxCorner = transform.TransformPoint (local.max);
		
		Bounds globalBounds = new Bounds (minCorner, Vector3.zero);
		globalBounds.Encapsulate (maxCorner);
		foreach (Vector3 corner in local.Corners ())
			globalBounds.Encapsulate (transform.TransformPoint (corner));
		
		return globalBounds;
	}

	public static Bounds InverseTransformBounds (this Transform transform, Bounds world)
	{
		// This is the reverse of TransformBounds: the world box's corners are mapped into this
		// transform's local axes, and the box is grown to hold them.
		Vector3 minCorner = transform.InverseTransformPoint (world.min);
		Vector3 maxCorner = transform.InverseTransformPoint (world.max);
		
		Bounds localBounds = new Bounds (minCorner, Vector3.zero);
		localBounds.Encapsulate (maxCorner);
		foreach (Vector3 corner in world.Corners ())
			localBounds.Encapsulate (transform.InverseTransformPoint (corner));
		
		return localBounds;
	}

	// The eight corners of a box, which a rotation can turn into any of its new extremes
	static IEnumerable<Vector3> Corners (this Bounds b)
	{
		// Bit 0 of i picks max x, bit 1 picks max y and bit 2 picks max z. So i=0 is min, i=7 is
		// max, and i=5 is (max.x, min.y, max.z).
		for (int i = 0; i < 8; i++)
			yield return new Vector3 ((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z);
	}
	
	public static Bounds Encapsulate (this IEnumerable<Bounds> ba)
	{
		// An empty sequence gives a default Bounds with zero centre and zero size.
		if (! ba.Any ())
			return new Bounds ();
		
		// Bounds is a struct, so firstBA is a local copy that grows without touching the source
		// elements.
		var firstBA = ba.First ();
		foreach (Bounds b in ba.Skip(1))
			firstBA.Encapsulate (b);

		return firstBA;
	}
	
	// Volume
	
	public static float Volume (this Bounds b)
	{
		return b.size.x * b.size.y * b.size.z;
	}
	
	public static float HalfSurfaceArea (this Bounds b)
	{
		// Sums the three distinct face areas. For size (2,3,4) this gives 6+8+12=26, and
		// SurfaceArea then returns 52.
		return b.size.x * b.size.y + b.size.x * b.size.z + b.size.y * b.size.z;
	}
	
	public static float SurfaceArea (this Bounds b)
	{
		return b.HalfSurfaceArea () * 2;
	}
	
	// Contains
	
	public static bool Contains (this Bounds b1, Bounds b2)
	{
		// Both boxes are axis-aligned, so having b2's min and max inside b1 puts all of b2 inside.
		return b1.Contains (b2.min) && b1.Contains (b2.max);
	}
	
	// Relative Position Extensions
	
	public static Rect RelativeTo (this Rect relative, Rect reference)
	{
		// Shifts by the reference's position and keeps the size. For example, (5,5,10,10) relative
		// to (100,50,…) becomes (105,55,10,10).
		return new Rect (relative.x + reference.x, relative.y + reference.y, relative.width, relative.height);
	}
	
	// Rect intersection
	
	public static Rect Intersection (this Rect a, Rect b)
	{
		Vector2 aTopLeft = new Vector2 (a.xMin, a.yMin);
		Vector2 aBottomRight = new Vector2 (a.xMax, a.yMax);
		
		Vector2 bTopLeft = new Vector2 (b.xMin, b.yMin);
		Vector2 bBottomRight = new Vector2 (b.xMax, b.yMax);
		
		// The overlap starts at the larger of the two min corners and ends at the smaller of the
		// two max corners.
		Vector2 topLeft = Vector2.Max (aTopLeft, bTopLeft);
		Vector2 bottomRight = Vector2.Min (aBottomRight, bBottomRight);
		
		Rect intersection = Rect.MinMaxRect (topLeft.x, topLeft.y, bottomRight.x, bottomRight.y);
		
		// Disjoint rects give a negative size here, and it is clamped to zero. For example,
		// (0,0,10,10) with (20,0,10,10) yields a zero-width rect at x=20.
		if (intersection.width < 0)
			intersection.width = 0;
		
		if (intersection.height < 0)
			intersection.height = 0;
		
		return intersection;
	}
	
	// Rect union
	
	public static Rect Union (this Rect a, Rect b)
	{
		// Gives the smallest rect covering both inputs, including any gap between them.
		return Rect.MinMaxRect (Mathf.Min (a.xMin, b.xMin), Mathf.Min (a.yMin, b.yMin), Mathf.Max (a.xMax, b.xMax), Mathf.Max (a.yMax, b.yMax));
	}
}
