/*
 * Applies a MatrixDouble to arrays of points, using a pointer-based FastMath routine, or to arrays
 * of vectors, one element at a time.
 */
using PaintDotNet.SystemLayer;

namespace PaintDotNet.Rendering
{
    public static class MatrixDoubleExtensionsCore
    {
        public static unsafe void TransformAndGetBounds(this MatrixDouble matrix, Point2Double[] points, out RectDouble bounds)
        {
            // matrix is a by-value copy on the stack, so its address can be taken without fixed,
            // while the array and the out bounds must be pinned.
            var pMatrix = &matrix;
            fixed (Point2Double* pPoints = points)
            {
                fixed (RectDouble* pBounds = &bounds)
                {
                    FastMath.TransformPointsAndComputeBoundingRect(pMatrix, pPoints, points.Length, pBounds);
                }
            }
        }

        public static void Transform(this MatrixDouble matrix, Point2Double[] points)
        {
            RectDouble bounds;
            // The bounds are discarded, and only the points written back through the pinned
            // pointer matter here.
            TransformAndGetBounds(matrix, points, out bounds);
        }

        public static void Transform(this MatrixDouble matrix, VectorDouble[] vectors)
        {
            // Each vector is replaced in place, and an empty array is left untouched.
            for (int i = 0; i < vectors.Length; ++i)
            {
                vectors[i] = matrix.Transform(vectors[i]);
            }
        }
    }
}
