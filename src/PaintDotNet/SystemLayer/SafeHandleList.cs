using System;
using System.Collections.Generic;
using PaintDotNet.Collections;

namespace PaintDotNet.SystemLayer
{
    // Segmented lists are used for safe handles so that early elements are not relocated via
    // ArrayList's (.NET Framework) or List<T>'s (.NET Core) array doubling; this is to minimize
    // the risk that some code does not correctly account for the possibility that, during a
    // Add() operation, the SafeHandle instance may move to a different location in memory and,
    // therefore, it may not always be safe to live hold a pointer to a SafeHandle instance.

    internal sealed class SafeHandleList<THandle>
        : Disposable
        where THandle : struct, IDisposable
    {
        private const int firstSegmentLengthLog2 = 2;
        private const int maxSegmentLengthLog2 = 16;
        private const int segmentLengthGrowthLog2 = 2;

        private PooledArrayList<SafeHandleArray<THandle>>? segments;
        private int capacity;
        private int count;

        // Tracks the location in the current segment where the next Add() should go.
        private int nextSegmentOffset;

        public SafeHandleList()
        {
            this.segments = PooledArrayList<SafeHandleArray<THandle>>.Get();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each segment disposes the handles it holds before the segment list itself goes
                // back to its pool.
                foreach (var segment in this.segments!)
                {
                    segment.Dispose();
                }

                this.segments.Dispose();
                this.segments = null;

                this.capacity = 0;
                this.count = 0;
            }

            base.Dispose(disposing);
        }

        public void Add(THandle value)
        {
            int currentSegmentIndex = this.segments!.Count;

            // A new segment is needed only once every slot of the existing ones is filled;
            // capacity is the sum of all segment lengths.
            if (this.capacity == this.count)
            {
                int newSegmentLength;

                if (currentSegmentIndex == 0)
                {
                    newSegmentLength = 1 << firstSegmentLengthLog2;
                }
                else
                {
                    // Segments grow fourfold up to 65536 elements: 4, 16, 64, 256, and so on,
                    // until every later segment is 65536.
                    newSegmentLength = Math.Min(this.segments[currentSegmentIndex - 1].Length << segmentLengthGrowthLog2, 1 << maxSegmentLengthLog2);
                }

                // A new segment is added instead of resizing, so earlier elements never move and
                // refs to them stay valid.
                var newSegment = new SafeHandleArray<THandle>(newSegmentLength);
                this.segments.Add(newSegment);

                this.capacity += newSegmentLength;
                this.nextSegmentOffset = 0;
                ++currentSegmentIndex;
            }

            // currentSegmentIndex is the segment count at this point, so the last segment is at
            // currentSegmentIndex - 1.
            this.segments[currentSegmentIndex - 1][this.nextSegmentOffset] = value;
            ++this.nextSegmentOffset;

            ++this.count;
        }
    }
}
