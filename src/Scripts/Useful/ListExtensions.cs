/*
 * Extension helpers that treat an IList as a set or shift its elements in place, filling the
 * vacated slots with default(T).
 */
using System;
using System.Linq;
using System.Collections.Generic;

public static class ListExtensions
{
    public static void Swap<T>(ref T a, ref T b)
    {
        // non-extension method that only swaps
        T temp = a;
        a = b;
        b = temp;
    }

    /// <summary>
    /// Adds the element only if it is absent, so the list stays duplicate-free.
    /// </summary>
    public static void SetAdd<T>(this IList<T> list, T el)
    {
        if (!list.Contains (el))
            list.Add (el);
    }

    public static void SetAdd<T>(this IList<T> list, T el, IEqualityComparer<T> comparer)
    {
        if (!list.Contains (el, comparer))
            list.Add (el);
    }

    /// <summary>
    /// For example, [a,b,c,d] shifted left by 1 becomes [b,c,d,default], and a count at or above
    /// Count clears every slot.
    /// </summary>
    public static void ShiftLeft<T>(this IList<T> list, int count)
    {
        int i = 0;
        for (; i < list.Count - count; i++)
            list[i] = list[i+count];
        for (; i < list.Count; i++)
            list[i] = default(T);
    }

    /// <summary>
    /// For example, [a,b,c,d] shifted right by 1 becomes [default,a,b,c].
    /// </summary>
    public static void ShiftRight<T>(this IList<T> list, int count)
    {
        int i = list.Count - 1;
        for (; i >= count; i--)
            list[i] = list[i-count];
        for (; i >= 0; i--)
            list[i] = default(T);
    }
}
