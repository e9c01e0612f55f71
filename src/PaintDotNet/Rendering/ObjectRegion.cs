/*
 * Holds a read-only map from integer points to non-null objects, together with a BooleanRegion
 * covering exactly those points. Create returns an existing instance unchanged, copies any other
 * source into a dictionary, and builds the region from its keys. The private constructor then
 * takes that dictionary over. Lookups and enumeration go straight to the dictionary, and both
 * flattening interfaces hand back the instance itself.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Rendering;

internal sealed class ObjectRegion<T>
    : IObjectRegionView<T>
    , IObjectRegionViewToFlattened<T>
    , IObjectRegionViewToFlattenedAsync<T>
    where T : class
{
    /// <summary>
    /// Duplicate keys in the input make ToDictionary throw.
    /// </summary>
    public static ObjectRegion<T> Create(IEnumerable<KeyValuePair<Point2Int32, T>> items)
    {
        if (items is ObjectRegion<T> objRegion)
        {
            return objRegion;
        }

        Dictionary<Point2Int32, T> itemsDictionary;

        if (items is IObjectRegionView<T>)
        {
            // we are guaranteed there are no null values in this scenario
            itemsDictionary = items.ToDictionary();
        }
        else
        {
            itemsDictionary = items
                .Where(kvp => kvp.Value is not null)
                .ToDictionary();

            // Only non-view sources that are empty, or hold nothing but nulls, map to the shared
            // Empty instance.
            if (!itemsDictionary.Any())
            {
                return Empty;
            }
        }

        // Dictionary keys are distinct, which meets the non-overlapping requirement of the region
        // builder.
        BooleanRegion itemsRegion = BooleanRegion.CreateFromNonOverlappingPoints(itemsDictionary.Keys);
        return new(ref itemsDictionary, itemsRegion);
    }

    public static ObjectRegion<T> Empty { get; } = new ObjectRegion<T>();

    private ObjectRegion()
    {
        items = [];
        ItemsRegion = BooleanRegion.Empty;
    }

    // Takes ownership of the Dictionary reference, assigns null to it when done.
    // The reference is preserved internally of course. NOT FOR PUBLIC USE.
    private ObjectRegion(ref Dictionary<Point2Int32, T> items, BooleanRegion itemsRegion)
    {
        this.items = items;
        // Clearing the caller's variable leaves this instance as the dictionary's sole holder.
        items = null!;
        ItemsRegion = itemsRegion;
    }

    private readonly Dictionary<Point2Int32, T> items;

    public bool IsEmpty => ItemsRegion.IsEmpty;

    public BooleanRegion ItemsRegion { get; }

    public bool TryGetValue(Point2Int32 index, [NotNullWhen(true)] out T? value) => items.TryGetValue(index, out value);

    public IEnumerator<KeyValuePair<Point2Int32, T>> GetEnumerator() => items.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    ObjectRegion<T> IObjectRegionViewToFlattened<T>.ToFlattened() => this;

    private volatile Task<ObjectRegion<T>>? cachedTask;

    Task<ObjectRegion<T>> IObjectRegionViewToFlattenedAsync<T>.ToFlattenedAsync()
    {
        // If two threads race here, each may build its own task, but both complete with this
        // instance, so either stored task is equivalent.
        return cachedTask ??= Task.FromResult(this);
    }
}
