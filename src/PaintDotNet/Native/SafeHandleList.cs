/*
 * An append-only list of handle structs kept in SafeHandleArray segments that are never moved or
 * resized. Disposing the list disposes every segment and, through them, its handles.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Native;

internal sealed class SafeHandleList<THandle>
    : Disposable
    where THandle : struct, IDisposable
{
    private const int firstSegmentLengthLog2 = 2;
    private const int maxSegmentLengthLog2 = 16;
    private const int segmentLengthGrowthLog2 = 2;

    /// <summary>
    /// Segment lengths grow fourfold from 4 (4, 16, 64, ..., 16384) and then stay at 65536 for each
    /// further segment.
    /// </summary>
    private PooledArrayList<SafeHandleArray<THandle>>? segments;
    private int capacity;
    private int count;
    /// <summary>
    /// Index of the next free slot in the last segment.
    /// </summary>
    private int nextSegmentOffset;

    public SafeHandleList()
    {
        this.segments = PooledArrayList<SafeHandleArray<THandle>>.Get();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            foreach (var segment in segments!)
            {
                segment.Dispose();
            }

            segments.Dispose();
            segments = null;

            capacity = 0;
            count = 0;
        }

        base.Dispose(disposing);
    }

    public void Add(THandle value)
    {
        int segmentCount = segments!.Count;

        // Capacity equals count only when the last segment is full or there is no segment yet.
        if (capacity == count)
        {
            int newSegmentLength;

            if (segmentCount == 0)
            {
                newSegmentLength = 1 << firstSegmentLengthLog2;
            }
            else
            {
                var lastSegment = segments[segmentCount - 1];
                // For example, after segments of 4 and 16 the capacity is 20, and the 21st Add
                // creates a 64-entry segment.
                newSegmentLength = Math.Min(lastSegment.Length << segmentLengthGrowthLog2, 1 << maxSegmentLengthLog2);
            }

            var newSegment = new SafeHandleArray<THandle>(newSegmentLength);

            segments.Add(newSegment);
            capacity += newSegmentLength;
            nextSegmentOffset = 0;
            ++segmentCount;
        }

        var segment = segments[segmentCount - 1];
        segment[nextSegmentOffset] = value;
        ++nextSegmentOffset;
        ++count;
    }
}
