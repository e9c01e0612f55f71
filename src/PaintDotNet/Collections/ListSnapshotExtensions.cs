/*
 * Builds a lazy view that selects or reorders elements of a source snapshot through a snapshot of
 * indices, without copying them: element i reads source[indices[i]]. For example, source [p, q, r]
 * with indices [2, 0] reads as [r, p]. Count and WetStartIndex come from the indices snapshot,
 * while the version is whatever the caller passes to Gather.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

internal static class ListSnapshotExtensions
{
    public static IWetListSnapshot<T> Gather<T>(
        this IListSnapshot<T> sourceSnapshot,
        long version,
        IWetListSnapshot<int> indicesSnapshot)
    {
        return new GatheredWetListSnapshot<T>(version, sourceSnapshot, indicesSnapshot);
    }

    private sealed class GatheredWetListSnapshot<T>
        : IWetListSnapshot<T>
    {
        private readonly long version;
        private readonly IListSnapshot<T> sourceSnapshot;
        private readonly IWetListSnapshot<int> indicesSnapshot;

        public GatheredWetListSnapshot(
            long version,
            IListSnapshot<T> sourceSnapshot,
            IWetListSnapshot<int> indicesSnapshot)
        {
            this.version = version;
            this.sourceSnapshot = sourceSnapshot;
            this.indicesSnapshot = indicesSnapshot;
        }

        public long Version => this.version;
        public int Count => this.indicesSnapshot.Count;
        public int WetStartIndex => this.indicesSnapshot.WetStartIndex;
        public T this[int index] => this.sourceSnapshot[this.indicesSnapshot[index]];
        /// <summary>
        /// Two gathered views count as coming from the same source only when both their source
        /// snapshots and their indices snapshots do; a snapshot of any other type yields false.
        /// </summary>
        public bool IsFromSameSource(IListSnapshot<T> snapshot)
        {
            if (snapshot is not GatheredWetListSnapshot<T> typedSnapshot)
            {
                return false;
            }

            return this.sourceSnapshot.IsFromSameSource(typedSnapshot.sourceSnapshot)
                && this.indicesSnapshot.IsFromSameSource(typedSnapshot.indicesSnapshot);
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0, count = this.Count; i < count; ++i)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
