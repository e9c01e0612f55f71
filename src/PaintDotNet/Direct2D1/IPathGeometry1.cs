/*
 * Adds a query that finds the point and the segment lying a given length along the path, counting
 * from a given segment index.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("62baa2d2-ab54-41b7-b872-787e0106a421")]
    public interface IPathGeometry1
        : IPathGeometry
    {
        PointDescription ComputePointAndSegmentAtLength(
            float length,
            int startSegment,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);
    }
}
