using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

internal static partial class WetListSnapshotExtensions
{
    /// <summary>
    /// A snapshot of the items of the source at the given indices, in their order: an item is dry
    /// when its index is one of the indices' dry items. The snapshot carries the given version.
    /// </summary>
    public static IWetListSnapshot<T> Gather<T>(this IWetListSnapshot<T> source, long version, IWetListSnapshot<int> indices)
    {
        Validate.IsNotNull(source, nameof(source));
        Validate.IsNotNull(indices, nameof(indices));
        return new GatheredSnapshot<T>(source, version, indices);
    }

    private sealed class GatheredSnapshot<T>
        : IWetListSnapshot<T>
    {
        private readonly IWetListSnapshot<T> source;
        private readonly long version;
        private readonly IWetListSnapshot<int> indices;

        public GatheredSnapshot(IWetListSnapshot<T> source, long version, IWetListSnapshot<int> indices)
        {
            this.source = source;
            this.version = version;
            this.indices = indices;
        }

        public long Version => this.version;

        public int Count => this.indices.Count;

        public int WetStartIndex => this.indices.WetStartIndex;

        public T this[int index] => this.source[this.indices[index]];

        /// <summary>
        /// Gathered snapshots are from the same source when the snapshots they gather from are.
        /// </summary>
        public bool IsFromSameSource(IListSnapshot<T> otherSnapshot)
        {
            return otherSnapshot is GatheredSnapshot<T> other && this.source.IsFromSameSource(other.source);
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < this.indices.Count; ++i)
            {
                yield return this.source[this.indices[i]];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
