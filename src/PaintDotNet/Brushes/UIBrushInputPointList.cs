/*
 * Collects brush input points for a stroke and hands out read-only snapshots of them. A single
 * hair width is kept for the whole list, taken from the first point added to an empty list. Each
 * snapshot records the current count and hair width and reads through to the list's own storage,
 * so it only shows points that existed when it was taken. A version counter, raised when a cached
 * snapshot is dropped, lets callers ask whether a snapshot is still the newest one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PaintDotNet.Collections;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// A collection of <see cref="UIBrushInputPoint"/> values.
    /// </summary>
    [Serializable]
    internal sealed class UIBrushInputPointList
        : ISnapshottableList<UIBrushInputPoint>
    {
        /// <summary>
        /// Snapshots read a prefix of this same list rather than a copy, and the shown code only
        /// ever appends to it.
        /// </summary>
        private List<BrushInputPoint> points;
        /// <summary>
        /// Set only while the list is empty: Add(p, 2.0) then Add(q, 3.0) leaves 2.0, and both
        /// points are later reported with width 2.0.
        /// </summary>
        private double hairWidth;
        /// <summary>
        /// Cached result of GetSnapshot, cleared by any change so the next call builds a fresh one.
        /// </summary>
        private Snapshot? snapshot;
        /// <summary>
        /// Raised only when a cached snapshot is dropped; a snapshot is current while its stored
        /// version equals this.
        /// </summary>
        private long version;

        public UIBrushInputPointList()
        {
            this.points = [];
        }

        public int Count => this.points.Count;

        /// <summary>
        /// The cached snapshot is dropped before appending, so the next GetSnapshot includes this
        /// point.
        /// </summary>
        public void Add(BrushInputPoint point, double hairWidth)
        {
            this.InvalidateSnapshot();

            if (this.points.Count == 0)
            {
                this.hairWidth = hairWidth;
            }

            this.points.Add(point);
        }

        /// <summary>
        /// Returns how many points were appended; an empty sequence changes nothing, not even the
        /// cached snapshot.
        /// </summary>
        public int AddRange(IEnumerable<BrushInputPoint> points, double hairWidth)
        {
            int oldCount = this.points.Count;
            this.points.AddRange(points);
            int newCount = this.points.Count;
            if (oldCount == 0 && newCount > 0)
            {
                this.hairWidth = hairWidth;
            }

            int addedPointCount = newCount - oldCount;
            if (addedPointCount > 0)
            {
                this.InvalidateSnapshot();
            }

            return addedPointCount;
        }

        public void Add(UIBrushInputPoint uiPoint)
        {
            this.Add(uiPoint.Point, uiPoint.HairWidth);
        }

        /// <summary>
        /// Only the first element's hair width can be used, and only if the list was empty; the
        /// widths of the other elements are ignored.
        /// </summary>
        public int AddRange(IEnumerable<UIBrushInputPoint> uiPoints)
        {
            int addedPointCount = 0;
            using IEnumerator<UIBrushInputPoint> enumerator = uiPoints.GetEnumerator();
            if (enumerator.MoveNext())
            {
                UIBrushInputPoint firstUIPoint = enumerator.Current;
                if (this.points.Count == 0)
                {
                    this.hairWidth = firstUIPoint.HairWidth;
                }

                this.points.Add(firstUIPoint.Point);
                ++addedPointCount;

                while (enumerator.MoveNext())
                {
                    this.points.Add(enumerator.Current.Point);
                    ++addedPointCount;
                }
            }

            if (addedPointCount > 0)
            {
                this.InvalidateSnapshot();
            }

            return addedPointCount;
        }

        /// <summary>
        /// A run of adds with no GetSnapshot between them costs one increment: snapshot at version
        /// 0, three adds, next snapshot is version 1.
        /// </summary>
        private void InvalidateSnapshot()
        {
            if (this.snapshot is not null)
            {
                this.snapshot = null;
                ++this.version;
            }
        }

        /// <summary>
        /// Calls with no change in between return the same instance.
        /// </summary>
        public Snapshot GetSnapshot()
        {
            this.snapshot ??= new(this, this.version, this.points.Count, this.hairWidth);
            return this.snapshot;
        }

        IListSnapshot<UIBrushInputPoint> ISnapshottableList<UIBrushInputPoint>.GetSnapshot()
        {
            return this.GetSnapshot();
        }

        /// <summary>
        /// Snapshots of any other type are rejected with an exception instead of returning false.
        /// </summary>
        public bool IsLatestSnapshot(IListSnapshot<UIBrushInputPoint> snapshot)
        {
            if (snapshot is not Snapshot s)
            {
                throw new ArgumentException("snapshot is from a different source");
            }

            return s.Version == this.version;
        }

        /// <summary>
        /// The count limits the view to the points present when it was made, so later appends are
        /// not visible through it.
        /// </summary>
        [Serializable]
        public sealed class Snapshot
            : IListSnapshot<UIBrushInputPoint>
            , IDeserializationCallback
        {
            private readonly UIBrushInputPointList source;
            private readonly long version;
            private readonly int count;
            private readonly double hairWidth;

            /// <summary>
            /// Not serialized; OnDeserialization rebuilds it from the deserialized source list and
            /// the stored count.
            /// </summary>
            [NonSerialized]
            private ReadOnlyListSegmentStruct<BrushInputPoint> points;

            public Snapshot(
                UIBrushInputPointList source,
                long version,
                int count,
                double hairWidth)
            {
                this.source = source;
                this.version = version;
                this.count = count;
                this.hairWidth = hairWidth;
                this.points = new ReadOnlyListSegmentStruct<BrushInputPoint>(
                    this.source.points,
                    0,
                    this.count);
            }

            void IDeserializationCallback.OnDeserialization(object? sender)
            {
                this.points = new(this.source.points, 0, this.count);
            }

            public UIBrushInputPointList Source => this.source;

            public long Version => this.version;

            public int Count => this.count;

            /// <summary>
            /// Every point is paired with the snapshot's single hair width.
            /// </summary>
            public UIBrushInputPoint this[int index]
            {
                get
                {
                    return new UIBrushInputPoint(this.points[index], this.hairWidth);
                }
            }

            /// <summary>
            /// Snapshots of other types give false; otherwise both must share the same list
            /// instance.
            /// </summary>
            public bool IsFromSameSource(IListSnapshot<UIBrushInputPoint> otherSnapshot)
            {
                if (otherSnapshot is not Snapshot otherNativeSnapshot)
                {
                    return false;
                }

                return object.ReferenceEquals(this.source, otherNativeSnapshot.source);
            }

            public IEnumerator<UIBrushInputPoint> GetEnumerator()
            {
                for (int i = 0; i < this.count; ++i)
                {
                    yield return this[i];
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
        }
    }
}
