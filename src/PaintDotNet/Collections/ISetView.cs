using System.Collections.Generic;
using System.Threading.Tasks;

namespace PaintDotNet.Collections;

/// <summary>
/// A read-only view of a set: membership by <see cref="Comparer"/> and enumeration. Views are
/// composed (except, union, intersect) without copying; <see cref="SetViewExtensions"/> holds the
/// operators.
/// </summary>
internal interface ISetView<T>
    : IEnumerable<T>
{
    IEqualityComparer<T> Comparer { get; }

    bool Contains(T item);
}

/// <summary>A set view that records edits on top of a base view until <see cref="ToSetView"/> freezes them.</summary>
internal interface ISetViewBuilder<T>
    : ISetView<T>
{
    /// <summary>True once any edit has been made since the builder was created.</summary>
    bool IsModified { get; }

    bool Add(T item);

    void Clear();

    bool Remove(T item);

    void ExceptWith(ISetView<T> items);

    void UnionWith(ISetView<T> items);

    ISetView<T> ToSetView();
}

/// <summary>A set view that can be changed in place; readers take snapshots.</summary>
internal interface IMutableSetView<T>
    : ISetView<T>
{
    bool Add(T item);

    void Clear();

    bool Remove(T item);

    /// <summary>The contents as they are now, unaffected by later edits.</summary>
    ISetView<T> GetSnapshot();

    /// <summary>Replaces the contents with the view that <paramref name="newViewGenerator"/> makes from the current one.</summary>
    void Transform(Func<ISetView<T>, ISetView<T>> newViewGenerator);
}

/// <summary>A set view that knows how to collapse its chain of composed views into one set.</summary>
internal interface ISetViewToFlattened<T>
{
    ISetView<T> ToFlattened();
}

/// <summary>As <see cref="ISetViewToFlattened{T}"/>, off the calling thread.</summary>
internal interface ISetViewToFlattenedAsync<T>
{
    Task<ISetView<T>> ToFlattenedAsync();
}

/// <summary>A set that makes its own view (instead of being wrapped).</summary>
internal interface IToSetView<T>
{
    ISetView<T> ToSetView();
}

/// <summary>A set view that makes its own builder (instead of the generic layered one).</summary>
internal interface IToSetViewBuilder<T>
{
    ISetViewBuilder<T> ToSetViewBuilder();
}
