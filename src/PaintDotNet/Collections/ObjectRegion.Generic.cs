/*
 * Holds a fixed map from integer points to objects, with a BooleanRegion built from exactly its
 * keys. Create turns any sequence of pairs into one and returns an existing instance unchanged.
 * The flattening interfaces hand back the instance itself, so flattening an already flat view
 * copies nothing.
 */
using PaintDotNet.Rendering;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

internal sealed class ObjectRegion<T>
    : IObjectRegionView<T>,
    IObjectRegionViewToFlattened<T>,
    IObjectRegionViewToFlattenedAsync<T>
    where T : class
{
    private readonly Dictionary<Point2Int32, T> items;

    public static ObjectRegion<T> Create(IEnumerable<KeyValuePair<Point2Int32, T>> items)
    {
        // No member changes the stored dictionary after construction, so an existing instance is
        // returned without a copy.
        if (items is ObjectRegion<T> objectRegion)
        {
            return objectRegion;
        }

        Dictionary<Point2Int32, T> dictionary;

        // Views are copied as they are. Other sequences lose pairs with null values, and if none
        // remain the shared Empty is returned.
        if (items is IObjectRegionView<T>)
        {
            dictionary = items.ToDictionary();
        }
        else
        {
            dictionary = items
                .Where(kvp => kvp.Value is not null)
                .ToDictionary();

            if (dictionary.Any() == false)
            {
                return Empty;
            }
        }

        // Dictionary keys are unique, which meets the non-overlapping requirement of this builder.
        var union = BooleanRegion.CreateFromNonOverlappingPoints(dictionary.Keys());
        return new(ref dictionary, union);
    }

    private ObjectRegion()
    {
        this.items = new();
        this.ItemsRegion = BooleanRegion.Empty;
    }

    /// <summary>
    /// The caller's variable is set to null, so the new instance alone holds the dictionary.
    /// </summary>
    private ObjectRegion(ref Dictionary<Point2Int32, T> items, BooleanRegion itemsRegion)
    {
        this.items = items;
        items = null;
        this.ItemsRegion = itemsRegion;
    }

    public static ObjectRegion<T> Empty { get; } = new();
    /// <summary>
    /// Created on the first async flatten and reused afterwards.
    /// </summary>
    private volatile Task<ObjectRegion<T>>? cachedTask;

    public bool IsEmpty => this.ItemsRegion.IsEmpty;

    public BooleanRegion ItemsRegion { get; }

    public bool TryGetValue(Point2Int32 index, [NotNullWhen(true)] out T? value)
    {
        return this.items.TryGetValue(index, out value);
    }

    public IEnumerator<KeyValuePair<Point2Int32, T>> GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    #region IObjectRegionViewToFlattened
    ObjectRegion<T> IObjectRegionViewToFlattened<T>.ToFlattened()
    {
        return this;
    }
    #endregion

    #region IObjectRegionViewToFlattenedAsync
    Task<ObjectRegion<T>> IObjectRegionViewToFlattenedAsync<T>.ToFlattenedAsync()
    {
        return cachedTask ??= Task.FromResult(this);
    }
    #endregion
}
