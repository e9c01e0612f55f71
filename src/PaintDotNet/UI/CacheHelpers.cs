/*
 * Pools two-slot object arrays in a thread-safe bag so the argument arrays used for reflective
 * handler calls can be reused; callers get one with both slots filled and hand it back afterwards.
 */
using PaintDotNet.Diagnostics;
using System.Collections.Concurrent;

namespace PaintDotNet.UI;

internal static class CacheHelpers
{
    private static readonly ConcurrentBag<object[]> twoObjectArrayCache = [];

    public static object[] GetTwoObjectArray(object value0, object value1)
    {
        if (!twoObjectArrayCache.TryTake(out object[]? objArray))
        {
            objArray = new object[2];
        }

        objArray[0] = value0;
        objArray[1] = value1;
        return objArray;
    }

    public static void ReturnTwoObjectArray(object[] twoObjectArray)
    {
        Validate.IsNotNull(twoObjectArray);
        ArgumentOutOfRangeException.ThrowIfNotEqual(twoObjectArray.Length, 2);

        // Clearing the slots keeps pooled arrays from holding references to old targets or args.
        twoObjectArray[0] = null!;
        twoObjectArray[1] = null!;
        twoObjectArrayCache.Add(twoObjectArray);
    }
}
