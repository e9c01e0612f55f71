/*
 * Formats the point as text by forwarding each ToString overload to the generic Point2Impl helper,
 * passing this by readonly reference so no copy is made.
 */
using CommunityToolkit.Diagnostics;
using System;
using System.Buffers;

namespace PaintDotNet.Rendering;

partial struct Point2Int64
{
    public override readonly string ToString() =>
        Point2Impl<Point2Int64, long>.ToString(in this);

    public readonly string ToString(IFormatProvider? provider) =>
        Point2Impl<Point2Int64, long>.ToString(in this, provider);

    public readonly string ToString(string? format, IFormatProvider? provider) =>
        Point2Impl<Point2Int64, long>.ToString(in this, format, provider);
}
