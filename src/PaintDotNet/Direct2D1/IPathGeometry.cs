/*
 * Path geometry: Open returns a sink for writing its figures, Stream replays them into another
 * sink, and the counts and ComputePointAndSegmentAtLength read the finished path.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1PathGeometry1"/>.
/// </summary>
[NativeInterface<ID2D1PathGeometry1>]
public interface IPathGeometry
    : IGeometry
{
    int FigureCount { get; }

    int SegmentCount { get; }

    IGeometrySink Open();

    void Stream(IGeometrySink geometrySink);

    PathPointDescription ComputePointAndSegmentAtLength(
        float length,
        int startSegment,
        in Matrix3x2Float? worldTransform = null,
        float? flatteningTolerance = null);
}
