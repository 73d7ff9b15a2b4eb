/*
 * Adds LINQ-style helpers to IEnumerable: flattening, index lookup, picking elements or indices by
 * least or greatest key, pairwise zipping and inner products, breadth-first expansion, and
 * shuffling. Expand is what UnityExtensions.AllChildren uses to walk a transform hierarchy.
 * Shuffle validates its arguments eagerly and then hands off to a lazy iterator.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

// MonoBehaviour compatible extensions to .NET LINQ
public static class Enumerable2
{
	// SET SELECTORS

	public static IEnumerable<T> SelectMany<T> (this IEnumerable<IEnumerable<T>> source)
	{
		foreach (var inner in source)
			foreach (var elem in inner)
				yield return elem;
	}
	
	public static int IndexOf<TSource> (this IEnumerable<TSource> source, TSource value)
	{
		int index = 0;
		foreach (TSource t in source) {
			// Matching uses the element's own Equals, and the first match wins.
			if (t.Equals (value))
				return index;
			index ++;
		}

		return -1;
	}
	
	public static TSource MinBy<TSource, TKey> (this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
	{
		return source.MinBy (keySelector, Comparer<TKey>.Default);
	}
	
	public static TSource MinBy<TSource, TKey> (this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, IComparer<TKey> comparer)
	{
		using (var iterator = source.GetEnumerator()) {
			iterator.MoveNext ();
			
			// The first element seeds the minimum. The strict < keeps the earliest of tied keys,
			// so keys 3,1,1 select the second element.
			TSource minElement = iterator.Current;
			TKey minValue = keySelector (minElement);
			while (iterator.MoveNext ()) {
				TSource nextElement = iterator.Current;
				TKey nextValue = keySelector (nextElement);
				if (comparer.Compare (nextValue, minValue) < 0) {
					minElement = nextElement;
					minValue = nextValue;
				}
			}
			
			return minElement;
		}
	}
	
	public static TSource MaxBy<TSource, TKey> (this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
	{
		return source.MaxBy (keySelector, Comparer<TKey>.Default);
	}
	
	public static TSource MaxBy<TSource, TKey> (this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, IComparer<TKey> comparer)
	{
		using (var iterator = source.GetEnumerator()) {
			iterator.MoveNext ();
			
			// The strict > keeps the earliest of tied keys, as in MinBy.
			TSource maxElement = iterator.Current;
			TKey maxValue = keySelector (maxElement);
			while (iterator.MoveNext ()) {
				TSource nextElement = iterator.Current;
				TKey nextValue = keySelector (nextElement);
				if (comparer.Compare (nextValue, maxValue) > 0) {
					maxElement = nextElement;
					maxValue = nextValue;
				}
			}
			
			return maxElement;
		}
	}
	
	// FALLBACK SELECTORS (Index of Selected)
	
	public static int MinIndex<TSource> (this IEnumerable<TSource> source)
	{
		return source.MinIndex (Comparer<TSource>.Default);
	}
	
	public static int MinIndex<TSource> (this IEnumerable<TSource> source, IComparer<TSource> comparer)
	{
		using (var iterator = source.GetEnumerator()) {
			iterator.MoveNext ();
			
			// index tracks the position of Current, counting from 0. For example, [4,2,7,2]
			// returns 1, because the later 2 does not replace the earlier one.
			int index = 0;

			int minIndex = 0;
			TSource minValue = iterator.Current;
			while (iterator.MoveNext ()) {
				index ++;
				TSource nextValue = iterator.Current;
				if (comparer.Compare (nextValue, minValue) < 0) {
					minIndex = index;
					minValue = nextValue;
				}
			}
			
			return minIndex;
		}
	}
	
	public static int MaxIndex<TSource> (this IEnumerable<TSource> source)
	{
		return source.MaxIndex (Comparer<TSource>.Default);
	}
	
	public static int MaxIndex<TSource> (this IEnumerable<TSource> source, IComparer<TSource> comparer)
	{
		using (var iterator = source.GetEnumerator()) {
			iterator.MoveNext ();
			
			int index = 0;
			
			int maxIndex = 0;
			TSource maxValue = iterator.Current;
			while (iterator.MoveNext ()) {
				index ++;
				TSource nextValue = iterator.Current;
				// For example, [4,9,7,9] returns 1, because only a strictly greater value moves
				// maxIndex.
				if (comparer.Compare (nextValue, maxValue) > 0) {
					maxIndex = index;
					maxValue = nextValue;
				}
				
			}
			
			return maxIndex;
		}
	}

	public static IEnumerable<TResult> Zip<T,U,TResult>(this IEnumerable<T> seq1, IEnumerable<U> seq2, Func<T,U,TResult> resultSelector) {
		using(var iter1 = seq1.GetEnumerator())
		using(var iter2 = seq2.GetEnumerator())
			while(iter1.MoveNext() && iter2.MoveNext())
				yield return resultSelector(iter1.Current, iter2.Current);
	}

	public static float InnerProduct(this IEnumerable<float> seq1, IEnumerable<float> seq2) {
		// Multiplies paired elements and sums them. For example, [1,2,3] with [4,5,6] gives
		// 4+10+18=32, and any extra elements of the longer sequence are ignored.
		return seq1.Zip(seq2, (v1,v2) => v1*v2).Sum();
	}

	public static double InnerProduct(this IEnumerable<double> seq1, IEnumerable<double> seq2) {
		return seq1.Zip(seq2, (v1,v2) => v1*v2).Sum();
	}

	public static int InnerProduct(this IEnumerable<int> seq1, IEnumerable<int> seq2) {
		return seq1.Zip(seq2, (v1,v2) => v1*v2).Sum();
	}

	// Exploration (Like SelectMany(), but for arbitrary depth)
	public static IEnumerable<T> Expand<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> expand) {
		IEnumerable<T> next = source;
		
		// Each pass yields one whole level and then builds the next level from it, so the output
		// is breadth-first. It stops at the first empty level, and if expand can lead back to an
		// earlier element, it never stops.
		while(next.Any()) {
			foreach(T element in next) {
				yield return element;
			}
			
			// Each level is a deferred query over the previous one, so enumerating deeper levels
			// runs expand again on the earlier levels.
			next = next.SelectMany(expand);
		}
	}

	// Source: http://stackoverflow.com/a/1653808
	public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source) {
		return source.Shuffle (new System.Random());
	}

	public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, System.Random rng) {
		// These checks sit outside the iterator, so bad arguments throw when Shuffle is called
		// rather than on first enumeration.
		if (source == null) 
			throw new System.ArgumentNullException ("source");

		if (rng == null) 
			throw new System.ArgumentNullException ("rng");

		return ShuffleIterator (source, rng);
	}

	private static IEnumerable<T> ShuffleIterator<T>(this IEnumerable<T> source, System.Random rng)
	{
		// The source is copied when enumeration starts, so later changes to it do not affect this
		// shuffle.
		var buffer = source.ToList();
		for (int i = 0; i < buffer.Count; i++)
		{
			// Each pick comes from the unchosen slots i to Count-1. The chosen value is yielded,
			// and buffer[i] moves into its slot so the unchosen ones stay in that range. Taking
			// only the first k items therefore costs k steps after the copy.
			int j = rng.Next(i, buffer.Count);
			yield return buffer[j]; buffer[j] = buffer[i];
		}
	}
}
