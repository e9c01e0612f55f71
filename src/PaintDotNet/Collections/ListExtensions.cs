/*
 * Finds the first element of a non-generic list that is of reference type T, scanning by index
 * from the front; FirstOfTypeOrDefault returns null when nothing matches, including on an empty
 * list.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections;

public static class ListExtensions
{
    internal static T? FirstOfTypeOrDefault<T>(this System.Collections.IList items)
        where T : class
    {
        TryGetFirstOfType(items, out T? result);
        return result;
    }

    private static bool TryGetFirstOfType<T>(
        System.Collections.IList items,
        [NotNullWhen(true)] out T? result)
        where T : class
    {
        var count = items.Count;
        for (int i = 0; i < count; ++i)
        {
            if (items[i] is T typed)
            {
                result = typed;
                return true;
            }
        }

        result = null;
        return false;
    }
}
