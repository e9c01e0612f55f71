/*
 * Base geometry contract: queries for relation, area, length, point at length, hit tests and
 * bounds, plus operations that write their result into a sink (combine, outline, simplify,
 * tessellate, widen). Most methods take an optional world transform and flattening tolerance, both
 * nullable.
 */
#nullable enable

using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Geometry;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906a1-12e2-11dc-9fed-001143a055f9")]
    public interface IGeometry
        : IResource
    {
        /// <summary>
        /// The transform applies to the input geometry, not to this one.
        /// </summary>
        GeometryRelation CompareWithGeometry(
            IGeometry inputGeometry,
            Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null);

        float ComputeArea(
            Matrix3x2Float? worldTransform = null, 
            float? flatteningTolerance = null);

        float ComputeLength(
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Example: on a segment from (0,0) to (10,0), length 4 gives point (4,0) with a tangent
        /// along +X.
        /// </summary>
        Point2AndTangentFloat ComputePointAtLength(
            float length,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Tests the filled interior; StrokeContainsPoint tests the stroked outline instead.
        /// </summary>
        bool FillContainsPoint(
            Point2Float point,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        RectFloat GetBounds(Matrix3x2Float? worldTransform = null);
        
        /// <summary>
        /// Bounds after widening by the stroke width, so they enclose the full stroke.
        /// </summary>
        RectFloat GetWidenedBounds(
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        bool StrokeContainsPoint(
            Point2Float point,
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// The combined result is written to the sink rather than returned.
        /// </summary>
        void CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null);

        void Outline(
            ISimplifiedGeometrySink geometrySink,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Defaults to Lines, which leaves only line segments.
        /// </summary>
        void Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Writes triangles into the tessellation sink.
        /// </summary>
        void Tessellate(
            ITessellationSink tessellationSink,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        void Widen(
            ISimplifiedGeometrySink geometrySink,
            float strokeWidth,
            IStrokeStyle? strokeStyle = null,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);
    }
}
