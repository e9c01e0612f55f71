using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections;

/// <summary>
/// Collects edits (values set or removed, regions set or removed) on top of a view, and hands
/// them back as a new <see cref="IObjectRegionView{T}"/>. <see cref="IsModified"/> tells whether
/// any edit was made since the builder was made from its view.
/// </summary>
internal interface IObjectRegionViewBuilder<T>
    : IEnumerable<KeyValuePair<Point2Int32, T>>
    where T : class
{
    bool IsEmpty { get; }

    bool IsModified { get; }

    BooleanRegion ItemsRegion { get; }

    void Clear();

    void RemoveRegion(BooleanRegion region);

    void RemoveValue(Point2Int32 index);

    void SetRegion(IObjectRegionView<T> region);

    void SetValue(Point2Int32 index, T value);

    bool TryGetValue(Point2Int32 index, [NotNullWhen(true)] out T? value);

    IObjectRegionView<T> ToObjectRegionView();
}
