#nullable enable
namespace PaintDotNet.Collections;

/// <summary>
/// The form the image strips' caches use: keys ordered by <paramref name="keyComparer"/> (an
/// inverted one puts the largest first), key equality the type's default.
/// </summary>
internal sealed partial class MultiValueSetSortedDictionary<TKey, TValue>
{
    public MultiValueSetSortedDictionary(IComparer<TKey> keyComparer)
        : this(keyComparer, EqualityComparer<TKey>.Default)
    {
    }
}
