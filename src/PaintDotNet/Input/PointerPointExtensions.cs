/*
 * Returns a PointerPoint with Position replaced. One overload maps ScreenPosition through a
 * screen-to-local transform, and the other applies a matrix to the current Position.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Input
{
    internal static class PointerPointExtensions
    {
        public static PointerPoint Transform(this PointerPoint point, IPointerPointTransform transform)
        {
            // This starts from ScreenPosition, not Position, so any earlier change to Position has
            // no effect on the result.
            Point2Double transformedPoint = transform.TransformScreenToLocal(point.ScreenPosition);

            PointerPoint transformedPointerPoint = point;
            transformedPointerPoint.Position = transformedPoint;
            return transformedPointerPoint;
        }

        public static PointerPoint Transform(this PointerPoint point, in Matrix3x2Double transform)
        {
            // This starts from the current Position, so applying matrices one after another
            // composes them.
            Point2Double transformedPoint = transform.Transform(point.Position);

            PointerPoint transformedPointerPoint = point;
            transformedPointerPoint.Position = transformedPoint;
            return transformedPointerPoint;
        }
    }
}
