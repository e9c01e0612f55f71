/*
 * Trims a leading cluster of UI brush input points and exposes the remaining points as wet-list
 * snapshots. GetSnapshot runs Update, which pulls a snapshot from the input list. Update rebuilds
 * only when that snapshot's version differs from the last one seen, and it raises its own version
 * on each rebuild. Each rebuilt Snapshot wraps a segment of the input snapshot together with a wet
 * start index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PaintDotNet.Collections;
using PaintDotNet.Rendering;

namespace PaintDotNet.Brushes
{
    internal sealed partial class BrushInputPointDebounceList
        : IReadOnlyWetList<BrushInputPoint>
    {
        public BrushInputPointDebounceList(ISnapshottableList<UIBrushInputPoint> input)
        {
            this.input = input;
        }

        public IWetListSnapshot<BrushInputPoint> GetSnapshot()
        {
            Update();
            return this.snapshot;
        }

        /// <summary>
        /// Forwards to the typed GetSnapshot, so both entry points run Update first.
        /// </summary>
        IListSnapshot<BrushInputPoint> ISnapshottableList<BrushInputPoint>.GetSnapshot()
        {
            return GetSnapshot();
        }

        private void Update()
        {
            var lastInputSnapshot = this.inputSnapshot;
            var inputSnapshot = input.GetSnapshot();

            // When the input version is unchanged, the cached snapshot and version are kept. The
            // first call always rebuilds, because no input snapshot is stored yet.
            if (lastInputSnapshot is not null && lastInputSnapshot.Version == inputSnapshot.Version)
            {
                return;
            }

            this.inputSnapshot = inputSnapshot;
            ++version;

            int inputCount = inputSnapshot.Count;
            if (inputCount == 0)
            {
                // Empty input yields an empty segment with wet start 0.
                this.snapshot = new Snapshot(this, version, new ReadOnlyListSegmentStruct<UIBrushInputPoint>(this.inputSnapshot!, 0, 0), 0);
                return;
            }

            int debounceCount = 0;
            Point2Double firstPosition = inputSnapshot[0].Point.Position;

            // Counts the run of points after the first whose distance from the first point is
            // below that point's own hair width. The first point at or beyond its hair width ends
            // the run. Example: x = 0, 0.3, 0.5, 2 with hair width 1 gives debounceCount 2.
            for (int i = 1, n = inputSnapshot.Count; i < n; ++i)
            {
                var inputPoint = inputSnapshot[i];
                var inputPointPosition = inputPoint.Point.Position;
                var inputHairWidth = inputPoint.HairWidth;
                double lengthSquared = (inputPointPosition - firstPosition).Length;
                if (lengthSquared < inputHairWidth)
                {
                    ++debounceCount;
                }
                else
                {
                    break;
                }
            }

            // The segment skips debounceCount points from the front. In the example it starts at
            // index 2 and keeps the points at 0.5 and 2, so the count is 2.
            int snapshotCount = inputCount - debounceCount;

            // Wet start is 0 when exactly one point remains, which makes that point wet. Otherwise
            // wet start equals the count, so no point is wet; a count of 3 gives wet start 3.
            this.snapshot = new Snapshot(this, version, new ReadOnlyListSegmentStruct<UIBrushInputPoint>(this.inputSnapshot!, debounceCount, snapshotCount), wetStartIndex: (snapshotCount == 1) ? 0 : snapshotCount);
        }

        private sealed partial class Snapshot
            : IWetListSnapshot<BrushInputPoint>
        {
            public Snapshot(BrushInputPointDebounceList source, long version, ReadOnlyListSegmentStruct<UIBrushInputPoint> list, int wetStartIndex)
            {
                this.source = source;
                this.version = version;
                this.list = list;
                this.wetStartIndex = wetStartIndex;
            }

            public long Version => this.version;

            public int WetStartIndex => this.wetStartIndex;

            /// <summary>
            /// Returns true only when the other snapshot is of this Snapshot type and its owning
            /// list is the same instance.
            /// </summary>
            public bool IsFromSameSource(IListSnapshot<BrushInputPoint> otherSnapshot)
            {
                if (otherSnapshot is not Snapshot otherDedupeSnapshot)
                {
                    return false;
                }

                return this.source == otherDedupeSnapshot.source;
            }

            public IEnumerator<BrushInputPoint> GetEnumerator()
            {
                for (int i = 0, n = Count; i < n; ++i)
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
