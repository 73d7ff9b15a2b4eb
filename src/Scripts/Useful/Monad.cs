using System;
using UnityEngine;

public static class Monad
{
    /// <summary>
    /// Performs a side effect on the object, then returns the object.
    /// 
    /// The type parameter is implied, so just omit it.
    /// </summary>
    public static T W<T>(this T obj, Action<T> f)
    {
        f(obj);
        return obj;
    }
}
