/*
 * Implements IGeometry explicitly on D2D1TransformedGeometry by forwarding each call, argument for
 * argument, to the like-named method reachable from inside the class. An explicit interface
 * implementation cannot be called by its simple name, so each unqualified call binds to an
 * accessible member of this class or its D2D1Geometry base rather than back to itself. Nothing is
 * checked or changed here. Null transforms, tolerances and stroke styles are handled entirely by
 * the targets, whose results and out values pass back unchanged.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    partial class D2D1TransformedGeometry
    {
        GeometryRelation IGeometry.CompareWithGeometry(
            IGeometry inputGeometry,
            in Matrix3x2Float? inputGeometryTransform,
            float? flatteningTolerance)
        {
            // A null inputGeometryTransform or flatteningTolerance reaches the target exactly as
            // received.
            return CompareWithGeometry(
                inputGeometry,
                inputGeometryTransform,
                flatteningTolerance);
        }

        float IGeometry.ComputeArea(
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            // Returns the target's area as is; no default transform or tolerance is filled in
            // here.
            return ComputeArea(
                worldTransform,
                flatteningTolerance);
        }

        float IGeometry.ComputeLength(
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            // Same pass-through as ComputeArea, returning the target's length unchanged.
            return ComputeLength(
                worldTransform,
                flatteningTolerance);
        }

        Point2Float IGeometry.ComputePointAtLength(
            float length,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance,
            out Vector2Float unitTangentVector)
        {
            // The target's out argument assigns unitTangentVector directly, which satisfies this
            // method's own out requirement.
            return ComputePointAtLength(
                length,
                worldTransform,
                flatteningTolerance,
                out unitTangentVector);
        }

        bool IGeometry.FillContainsPoint(
            Point2Float point,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            // The point is passed in the caller's space; any worldTransform is applied by the
            // target, not here.
            return FillContainsPoint(
                point,
                worldTransform,
                flatteningTolerance);
        }

        RectFloat IGeometry.GetBounds(in Matrix3x2Float? worldTransform)
        {
            // This interface member has no flattening tolerance, so only worldTransform is
            // forwarded.
            return GetBounds(worldTransform);
        }

        RectFloat IGeometry.GetWidenedBounds(
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            // strokeStyle may be null by its type and is forwarded without substitution.
            return GetWidenedBounds(
                strokeWidth,
                strokeStyle,
                worldTransform,
                flatteningTolerance);
        }

        bool IGeometry.StrokeContainsPoint(
            Point2Float point,
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            return StrokeContainsPoint(
                point,
                strokeWidth,
                strokeStyle,
                worldTransform,
                flatteningTolerance);
        }

        void IGeometry.CombineWithGeometry(
            ISimplifiedGeometrySink geometrySink,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            in Matrix3x2Float? inputGeometryTransform,
            float? flatteningTolerance)
        {
            // A void operation whose output goes to geometrySink, not to a return value.
            CombineWithGeometry(
                geometrySink,
                inputGeometry,
                combineMode,
                inputGeometryTransform,
                flatteningTolerance);
        }

        void IGeometry.Outline(
            ISimplifiedGeometrySink geometrySink,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            // Like CombineWithGeometry, the outline is written to the supplied sink.
            Outline(
                geometrySink,
                worldTransform,
                flatteningTolerance);
        }

        void IGeometry.Simplify(
            ISimplifiedGeometrySink geometrySink,
            GeometrySimplificationOption simplificationOption,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            // The simplification option is forwarded unchanged, and results go to geometrySink.
            Simplify(
                geometrySink,
                simplificationOption,
                worldTransform,
                flatteningTolerance);
        }

        void IGeometry.Tessellate(
            ITessellationSink tessellationSink,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            // The triangles are delivered to tessellationSink rather than returned.
            Tessellate(
                tessellationSink,
                worldTransform,
                flatteningTolerance);
        }

        void IGeometry.Widen(
            ISimplifiedGeometrySink geometrySink,
            float strokeWidth,
            IStrokeStyle? strokeStyle,
            in Matrix3x2Float? worldTransform,
            float? flatteningTolerance)
        {
            // Forwards stroke width and optional style as given; the widened outline is written to
            // geometrySink.
            Widen(
                geometrySink,
                strokeWidth,
                strokeStyle,
                worldTransform,
                flatteningTolerance);
        }
    }
}
