/*
 * Exposes a snapshottable list of UI brush input points without the jitter at the start of a
 * stroke. Each GetSnapshot call refreshes against the input's current snapshot. It rebuilds the
 * cached Snapshot, and bumps this list's own version, only when the input's version has changed.
 * The nested Snapshot holds a segment of the input snapshot and says which tail of it is wet.
 */
using PaintDotNet.Collections;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// Skips the leading points that lie within hair width of the first point.
    /// Hence the snapshot may report fewer items than the input's snapshot.
    /// </summary>
    internal sealed partial class BrushInputPointDebounceList
        : IReadOnlyWetList<BrushInputPoint>
    {
        public BrushInputPointDebounceList(ISnapshottableList<UIBrushInputPoint> input)
        {
            this.input = input;
        }

        /// <summary>
        /// Refreshes first, so callers get a view of the input's latest snapshot; if the input is
        /// unchanged, repeated calls return the same cached object.
        /// </summary>
        public IWetListSnapshot<BrushInputPoint> GetSnapshot()
        {
            Update();

            return this.snapshot;
        }

        IListSnapshot<BrushInputPoint> ISnapshottableList<BrushInputPoint>.GetSnapshot()
        {
            return GetSnapshot();
        }

        private void Update()
        {
            var oldSnapshot = this.inputSnapshot;
            var newSnapshot = this.input.GetSnapshot();

            // An unchanged input version means the cached snapshot is still accurate, and
            // this.version stays put, so consumers that compare versions see no change.
            if (oldSnapshot is not null && oldSnapshot.Version == newSnapshot.Version)
            {
                return;
            }

            this.inputSnapshot = newSnapshot;
            ++this.version;

            var newinputCount = newSnapshot.Count;

            if (newinputCount == 0)
            {
                // Fast early-out.
                this.snapshot = new Snapshot(
                    this,
                    this.version,
                    new ReadOnlyListSegmentStruct<UIBrushInputPoint>(this.inputSnapshot, 0, 0),
                    0);

                return;
            }

            // Counts consecutive points after the first that lie closer to the first point than
            // their own hair width; the scan stops at the first point outside that distance.
            var debounceCount = 0;
            var firstInputPosition = newSnapshot[0].Point.Position;

            for (int newinputWetIndex = 1, newInputWetCount = newSnapshot.Count; newinputWetIndex < newInputWetCount; ++newinputWetIndex)
            {
                var inputPointUIBrushInputPoint = newSnapshot[newinputWetIndex];
                var delta = inputPointUIBrushInputPoint.Point.Position - firstInputPosition;

                if (delta.Length < inputPointUIBrushInputPoint.HairWidth)
                {
                    ++debounceCount;
                }
                else
                {
                    break;
                }
            }

            // The segment starts at debounceCount, so the last of the near points stands in for
            // the skipped ones. Example: five inputs whose points 1 and 2 are near point 0 give
            // debounceCount 2, input indices 2 to 4, and count 3.
            var count = newinputCount - debounceCount;

            // A wet start equal to count reports every item as dry, as with count 3 above; a
            // single remaining item is reported as wet, with start 0.
            var startIndex = count == 1 ? 0 : count;

            this.snapshot = new Snapshot(
                this,
                this.version,
                new ReadOnlyListSegmentStruct<UIBrushInputPoint>(this.inputSnapshot, debounceCount, count),
                startIndex);
        }

        private sealed partial class Snapshot
            : IWetListSnapshot<BrushInputPoint>
        {
            public Snapshot(
                BrushInputPointDebounceList source,
                long version,
                ReadOnlyListSegmentStruct<UIBrushInputPoint> list,
                int wetStartIndex)
            {
                this.source = source;
                this.version = version;
                this.list = list;
                this.wetStartIndex = wetStartIndex;
            }

            public long Version => version;

            public int WetStartIndex => wetStartIndex;

            /// <summary>
            /// Matches only another Snapshot from this same debounce list instance; snapshots of
            /// any other type return false.
            /// </summary>
            public bool IsFromSameSource(IListSnapshot<BrushInputPoint> otherSnapshot)
            {
                var otherPenSnapshot = otherSnapshot as Snapshot;

                if (otherPenSnapshot is null)
                {
                    return false;
                }

                return ReferenceEquals(this.source, otherPenSnapshot.source);
            }

            public IEnumerator<BrushInputPoint> GetEnumerator()
            {
                for (int i = 0, count = this.Count; i < count; ++i)
                {
                    yield return this[i];
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
