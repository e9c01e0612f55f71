/*
 * Copies an ink object's Bezier segments into a new array and returns it as a read-only list. The
 * copy runs from a start index through the last segment, and the parameterless overload starts at
 * segment 0.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Diagnostics;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Contains some extensions for <see cref="IDeviceInk"/>.
/// </summary>
public static class DeviceInkExtensions
{
    /// <inheritdoc cref="GetSegments(IDeviceInk, int)" />
    public static IReadOnlyList<InkBezierSegment> GetSegments(this IDeviceInk ink)
    {
        return GetSegments(ink, 0);
    }

    /// <inheritdoc cref="IDeviceInk.GetSegments(int, Span{InkBezierSegment})" />
    public static IReadOnlyList<InkBezierSegment> GetSegments(this IDeviceInk ink, int startSegment)
    {
        Validate.IsNotNull(ink);

        // The result holds every segment from startSegment onward; for example, 5 segments and a
        // start of 2 give 3.
        int count = ink.SegmentCount - startSegment;
        if (count == 0)
        {
            return [];
        }
        
        InkBezierSegment[] segments = new InkBezierSegment[count];
        unsafe
        {
            fixed (InkBezierSegment* pSegments = segments)
            {
                ink.GetSegments(startSegment, new Span<InkBezierSegment>(pSegments, segments.Length));
            }
        }

        return segments;
    }
}
