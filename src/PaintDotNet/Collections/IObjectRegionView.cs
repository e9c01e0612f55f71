using PaintDotNet.Rendering;

namespace PaintDotNet.Collections;

/// <summary>
/// A read-only map from pixel positions to objects, with the region of the positions that hold
/// one. Views are combined (intersect, except, override) without copying by the extensions in
/// <see cref="ObjectRegionViewExtensions"/>.
/// </summary>
public interface IObjectRegionView<T>
    : IEnumerable<KeyValuePair<Point2Int32, T>>
    where T : class
{
    /// <summary>
    /// True when no position holds an object.
    /// </summary>
    bool IsEmpty { get; }

    /// <summary>
    /// The positions that hold an object.
    /// </summary>
    BooleanRegion ItemsRegion { get; }

    bool TryGetValue(Point2Int32 index, [NotNullWhen(true)] out T? value);
}
