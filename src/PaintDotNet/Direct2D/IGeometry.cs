using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// An abstraction of a geometric shape, such as a path, or a composition of geometric shapes.
    /// </summary>
    [NativeInterfaceID("2cd906a1-12e2-11dc-9fed-001143a055f9")]
    public interface IGeometry
        : IDirect2DResource
    {
        /// <summary>
        /// Compares how one geometry intersects or overlaps with another.
        /// </summary>
        GeometryRelation CompareWithGeometry(
            IGeometry inputGeometry,
            Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Calculates the area of the geometry after it has been transformed and flattened.
        /// </summary>
        float ComputeArea(
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Calculates the length of the geometry after it has been transformed and flattened.
        /// </summary>
        float ComputeLength(
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Finds the point and tangent a specified length along the path geometry, after
        /// transforming and flattening the geometry.
        /// </summary>
        PointAndTangentFloat ComputePointAtLength(
            float length,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Determines whether the specified point is contained within the geometry's fill.
        /// </summary>
        /// <param name="point">The point to test.</param>
        /// <param name="worldTransform">The transform to apply to the geometry before testing.</param>
        bool FillContainsPoint(
            Point2Float point,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Gets the bounds of the geometry, with respect to an optional transformation.
        /// </summary>
        /// <param name="worldTransform">An optional world transform to be applied to the geometry.</param>
        RectFloat GetBounds(Matrix3x2Float? worldTransform = null);

        /// <summary>
        /// Gets the bounds of the geometry after it s been widened, with respect to an optional
        /// transform.
        /// </summary>
        /// <param name="strokeWidth">The width of the stroke.</param>
        /// <param name="strokeStyle">An optional set of stroke style parameters.</param>
        /// <param name="worldTransform">The world transform to be applied to the geometry.</param>
        RectFloat GetWidenedBounds(
            float strokeWidth,
            IStrokeStyle strokeStyle = null,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Determines whether a specified point is contained in the geometry's stroked outline.
        /// </summary>
        bool StrokeContainsPoint(
            Point2Float point,
            float strokeWidth,
            IStrokeStyle strokeStyle = null,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Computes the result of combining the geometry with the input geometry by using the
        /// specified combine mode.
        /// </summary>
        void CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Computes the outline of the current geometry and writes the result to the sink.
        /// </summary>
        void Outline(
            ISimplifiedGeometrySink geometrySink,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Simplifies the geometry by converting arcs to Beziers or converting
        /// Beziers to lines.
        /// </summary>
        void Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption = GeometrySimplificationOption.Lines,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Tessellates the geometry into triangles, and writes the result to the tessellation
        /// sink.
        /// </summary>
        void Tessellate(
            ITessellationSink tessellationSink,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);

        /// <summary>
        /// Widens the geometry by the stroke width.
        /// </summary>
        void Widen(
            ISimplifiedGeometrySink geometrySink,
            float strokeWidth,
            IStrokeStyle strokeStyle = null,
            Matrix3x2Float? worldTransform = null,
            float? flatteningTolerance = null);
    }
}
