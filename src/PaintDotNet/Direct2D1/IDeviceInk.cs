/*
 * Declares a Direct2D ink stroke, made of a start point followed by Bezier segments. Segments can
 * be appended, trimmed from the end, overwritten or read back from an index.
 */
using System;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1Ink>]
public unsafe interface IDeviceInk
    : IDirect2DResource
{
    InkPoint StartPoint { get; set; }
    int SegmentCount { get; }

    void AddSegments(ReadOnlySpan<InkBezierSegment> segments);
    void RemoveSegmentsAtEnd(int segmentsCount);
    void SetSegments(int startSegment, ReadOnlySpan<InkBezierSegment> segments);
    void SetSegmentAtEnd(in InkBezierSegment segment);
    void GetSegments(int startSegment, Span<InkBezierSegment> segments);

    /// <summary>
    /// The stroke is emitted as simplified geometry. The style, world transform and flattening
    /// tolerance are each optional.
    /// </summary>
    void StreamAsGeometry(
        ISimplifiedGeometrySink geometrySink,
        IDeviceInkStyle? inkStyle,
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);

    RectFloat GetBounds(
        IDeviceInkStyle? inkStyle,
        in Matrix3x2Float? worldTransform = null);
}
