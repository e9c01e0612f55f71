namespace PaintDotNet.Collections;

internal static partial class EnumerableExtensions
{
    /// <summary>The keys of the pairs, in their order.</summary>
    public static IEnumerable<TKey> Keys<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source)
    {
        foreach (KeyValuePair<TKey, TValue> pair in source)
        {
            yield return pair.Key;
        }
    }
}
