using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

internal static class ArrayAsReadOnlyExtensions
{
    /// <summary>
    /// A read-only view of the array (not a copy), typed as IReadOnlyList.
    /// </summary>
    public static IReadOnlyList<T> AsReadOnly2<T>(this T[] array)
    {
        return Array.AsReadOnly(array);
    }
}
