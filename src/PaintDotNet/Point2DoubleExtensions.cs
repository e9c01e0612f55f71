/*
 * Tests whether both coordinates of a point are close to zero.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet;

internal static class Point2DoubleExtensions
{
    public static bool IsCloseToZero(this Point2Double pt) => pt.X.IsCloseToZero() && pt.Y.IsCloseToZero();
}
