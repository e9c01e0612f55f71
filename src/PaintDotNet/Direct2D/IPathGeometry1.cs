using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// An abstraction of a geometric shape, such as a path, or a composition of geometric shapes.
    /// </summary>
    [NativeInterfaceID("62baa2d2-ab54-41b7-b872-787e0106a421")]
    public interface IPathGeometry1
        : IPathGeometry
    {
        /// <summary>
        /// Finds the point and tangent vector for the point on the geometry that is a certain length along the
        /// path. As well, the index of the path segment into which the length is intersects, and the portion
        /// of the length that remains into this path segment.
        /// </summary>
        /// <param name="length">The length to look for.</param>
        /// <param name="startSegment">The segment at which to begin searching.</param>
        /// <param name="worldTransform">A transformation to apply to the geometry prior to determine.</param>
        /// <param name="flatteningTolerance">The maximum error tolerance to use.</param>
        PointDescriptionFloat ComputePointAndSegmentAtLength(
            float length,
            int startSegment,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);
    }
}
