/*
 * An append-only list of GCHandle values kept in a chain of SafeGCHandleArray segments, so growing
 * never copies entries that already exist. Add writes into the last segment. When count reaches
 * capacity, Add first appends a new segment four times the previous segment's length, capped at
 * 1024 entries. Disposing the list disposes every segment and clears the counters.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer
{
    internal sealed class SafeGCHandleList
        : Disposable
    {
        // list is grown in segments
        // start with small number of elements
        private const int firstSegmentLengthLog2 = 2; // 1 << 2 == 4

        /// <summary>
        /// Each new segment is 1 &lt;&lt; 2 = 4 times the previous one: 4, 16, 64, 256, then 1024
        /// for every later segment.
        /// </summary>
        private const int segmentLengthGrowthLog2 = 2;

        // cap segments to 1K so that we don't overallocate for large numbers of displayed items
        private const int maxSegmentLengthLog2 = 10; // 1024 entries

        private List<SafeGCHandleArray> segments;
        private int capacity;
        /// <summary>
        /// count is the total number of entries across all segments. nextSegmentOffset is the next
        /// free slot in the last segment only.
        /// </summary>
        private int count;
        private int nextSegmentOffset;

        public SafeGCHandleList()
        {
            this.segments = new List<SafeGCHandleArray>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (SafeGCHandleArray s in segments)
                {
                    s.Dispose();
                }

                this.segments = null!;
                this.capacity = 0;
                this.count = 0;
            }

            base.Dispose(disposing);
        }

        public void Add(GCHandle value)
        {
            int segmentCount = segments.Count;

            // The list is full only when every slot in every segment is used. For example, after 4
            // adds the capacity is 4, so the fifth add allocates a 16-entry segment and capacity
            // becomes 20.
            if (this.capacity == this.count)
            {
                int newSegmentLength;

                if (segmentCount == 0)
                {
                    newSegmentLength = 1 << firstSegmentLengthLog2;
                }
                else
                {
                    newSegmentLength = segments[segmentCount - 1].Length << segmentLengthGrowthLog2;

                    // cap to max length. if we are at the max length then the list is fully grown.
                    newSegmentLength = Math.Min(newSegmentLength, 1 << maxSegmentLengthLog2);
                }

                SafeGCHandleArray newSegment = new SafeGCHandleArray(newSegmentLength);
                this.segments.Add(newSegment);
                this.capacity += newSegmentLength;
                this.nextSegmentOffset = 0;
                ++segmentCount;
            }

            // Writes always go to the newest segment, because earlier segments are already full by
            // the time a new one is added.
            this.segments[segmentCount - 1][nextSegmentOffset] = value;
            ++nextSegmentOffset;
            ++this.count;
        }
    }
}
