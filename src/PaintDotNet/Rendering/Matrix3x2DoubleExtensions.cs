/*
 * Extension methods apply a 3x2 affine matrix to rectangles and to runs of points. Some methods
 * also return the axis-aligned bounds of the results. The span, ExtentPtr and raw-pointer
 * overloads all forward to the generic TransformAndGetBoundsFunc, whose policy type argument
 * selects whether bounds are computed and whether only translation is applied. The Span and
 * ExtentPtr paths check the destination length first, then hand raw pointers and the source length
 * to a pointer-based Invoke.
 */
using System;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Contains extension methods specific to <see cref="PaintDotNet.Rendering.Matrix3x2Double"/>.
    /// </summary>
    internal static partial class Matrix3x2DoubleExtensions
    {
        /// <summary>
        /// Returns one axis-aligned rectangle enclosing both rectangles after transformation; for
        /// example, translating (0,0,1,1) and (2,2,1,1) by (10,0) gives edges 10,0,13,3.
        /// </summary>
        public static RectDouble TransformAndGetBounds(this in Matrix3x2Double matrix, RectDouble rect1, RectDouble rect2)
        {
            // Corners of the first rectangle
            Point2Double p1TL = matrix.Transform(rect1.TopLeft);
            // All four corners are transformed because under rotation or skew any corner can
            // become the new extreme, not just TopLeft and BottomRight.
            Point2Double p1TR = matrix.Transform(rect1.TopRight);
            Point2Double p1BL = matrix.Transform(rect1.BottomLeft);
            Point2Double p1BR = matrix.Transform(rect1.BottomRight);

            // Corners of the second rectangle
            Point2Double p2TL = matrix.Transform(rect2.TopLeft);
            Point2Double p2TR = matrix.Transform(rect2.TopRight);
            Point2Double p2BL = matrix.Transform(rect2.BottomLeft);
            Point2Double p2BR = matrix.Transform(rect2.BottomRight);

            // The union is taken over all eight transformed corners, so a gap between the
            // rectangles is included in the result.
            double newLeft   = MathUtil.Min(p1TL.X, p1TR.X, p1BL.X, p1BR.X, p2TL.X, p2TR.X, p2BL.X, p2BR.X);
            double newTop    = MathUtil.Min(p1TL.Y, p1TR.Y, p1BL.Y, p1BR.Y, p2TL.Y, p2TR.Y, p2BL.Y, p2BR.Y);
            double newRight  = MathUtil.Max(p1TL.X, p1TR.X, p1BL.X, p1BR.X, p2TL.X, p2TR.X, p2BL.X, p2BR.X);
            double newBottom = MathUtil.Max(p1TL.Y, p1TR.Y, p1BL.Y, p1BR.Y, p2TL.Y, p2TR.Y, p2BL.Y, p2BR.Y);

            return RectDouble.FromEdges(newLeft, newTop, newRight, newBottom);
        }

        /// <summary>
        /// Uses the Transform policy, so bounds are not requested and the returned rectangle is
        /// dropped.
        /// </summary>
        public static void Transform(this in Matrix3x2Double matrix, Span<Point2Double> pointsDst, ReadOnlySpan<Point2Double> pointsSrc) =>
            TransformAndGetBoundsFunc<TransformAndGetBoundsFunc.Policies.Transform>.Invoke(matrix, pointsDst, pointsSrc);

        public static void Transform(this in Matrix3x2Double matrix, ExtentPtr<Point2Double> pointsDst, ExtentPtr<Point2Double> pointsSrc) =>
            TransformAndGetBoundsFunc<TransformAndGetBoundsFunc.Policies.Transform>.Invoke(matrix, pointsDst, pointsSrc);

        public static unsafe void Transform(this in Matrix3x2Double matrix, Point2Double* pPointsDst, Point2Double* pPointsSrc, nint length) =>
            TransformAndGetBoundsFunc<TransformAndGetBoundsFunc.Policies.Transform>.Invoke(matrix, pPointsDst, pPointsSrc, length);

        /// <summary>
        /// Writes the transformed points into pointsDst and also returns their bounding rectangle.
        /// </summary>
        public static RectDouble TransformAndGetBounds(this in Matrix3x2Double matrix, ExtentPtr<Point2Double> pointsDst, ExtentPtr<Point2Double> pointsSrc) =>
            TransformAndGetBoundsFunc<TransformAndGetBoundsFunc.Policies.TransformAndGetBounds>.Invoke(matrix, pointsDst, pointsSrc);

        public static RectDouble TransformAndGetBounds(this in Matrix3x2Double matrix, Span<Point2Double> pointsDst, ReadOnlySpan<Point2Double> pointsSrc) =>
            TransformAndGetBoundsFunc<TransformAndGetBoundsFunc.Policies.TransformAndGetBounds>.Invoke(matrix, pointsDst, pointsSrc);

        public static unsafe RectDouble TransformAndGetBounds(in Matrix3x2Double matrix, Point2Double* pPointsDst, Point2Double* pPointsSrc, nint length) =>
            TransformAndGetBoundsFunc<TransformAndGetBoundsFunc.Policies.TransformAndGetBounds>.Invoke(matrix, pPointsDst, pPointsSrc, length);

        private static partial class TransformAndGetBoundsFunc
        {
            public static partial class Policies
            {
                /// <summary>
                /// Each policy is an empty struct exposing static flags; struct type arguments give
                /// separately specialized generic code, so each flag acts as a fixed value per
                /// policy.
                /// </summary>
                public readonly struct Transform : IPolicy
                {
                    public static bool CalculateBounds => false;
                    public static bool TranslateOnly => false;
                }

                public readonly struct TransformAndGetBounds : IPolicy
                {
                    public static bool CalculateBounds => true;
                    public static bool TranslateOnly => false;
                }

                /// <summary>
                /// Translate-only policies are declared here but none of the public overloads shown
                /// selects them.
                /// </summary>
                public readonly struct Translate : IPolicy
                {
                    public static bool CalculateBounds => false;
                    public static bool TranslateOnly => true;
                }

                public readonly struct TranslateAndGetBounds : IPolicy
                {
                    public static bool CalculateBounds => true;
                    public static bool TranslateOnly => true;
                }

                public readonly partial struct WithCalculateBounds<TPolicyBase> : IPolicy
                    where TPolicyBase : IPolicy
                {
                    public static bool CalculateBounds => true;
                }

                public readonly partial struct WithTranslateOnly<TPolicyBase> : IPolicy
                    where TPolicyBase : IPolicy
                {
                    public static bool TranslateOnly => true;
                }
            }

            /// <summary>
            /// Static abstract members let generic code read the flags from the type argument
            /// without any instance.
            /// </summary>
            public interface IPolicy
            {
                static abstract bool CalculateBounds { get; }
                static abstract bool TranslateOnly { get; }
            }
        }

        private readonly partial struct TransformAndGetBoundsFunc<TPolicy>
            where TPolicy : TransformAndGetBoundsFunc.IPolicy
        {
            public static unsafe RectDouble Invoke(
                in Matrix3x2Double matrix,
                ExtentPtr<Point2Double> pointsDst,
                ExtentPtr<Point2Double> pointsSrc)
            {
                // The destination may be longer than the source; only the first pointsSrc.Length
                // entries are written.
                if (pointsDst.Length < pointsSrc.Length)
                {
                    throw new ArgumentOutOfRangeException("dst is not long enough to hold transformed points from src");
                }

                // Unlike the Span overload, there is no early return for an empty source here; a
                // zero length is passed on to the pointer overload.
                return Invoke(matrix, pointsDst.Ptr, pointsSrc.Ptr, pointsSrc.Length);
            }

            public static unsafe RectDouble Invoke(
                in Matrix3x2Double matrix,
                Span<Point2Double> pointsDst,
                ReadOnlySpan<Point2Double> pointsSrc)
            {
                if (pointsDst.Length < pointsSrc.Length)
                {
                    throw new ArgumentOutOfRangeException("dst is not long enough to hold transformed points from src");
                }

                // Empty input returns RectDouble.Empty without pinning or touching either buffer,
                // under every policy.
                if (pointsSrc.Length == 0)
                {
                    return RectDouble.Empty;
                }

                // Both spans are pinned for the whole call so the pointers stay valid while the
                // pointer overload reads and writes them.
                fixed (Point2Double* pPointsDst = &pointsDst.GetPinnableReference())
                {
                    fixed (Point2Double* pPointsSrc = &pointsSrc.GetPinnableReference())
                    {
                        return Invoke(matrix, pPointsDst, pPointsSrc, pointsSrc.Length);
                    }
                }
            }
        }
    }
}
