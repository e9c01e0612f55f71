using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1;

// The overload that FlatteningTolerance.Compute(in Matrix3x2Float, Vector2Float, float) forwards to,
// with the DPI given as one scale per axis.
public static partial class FlatteningTolerance
{
    /// <summary>
    /// Computes a flattening tolerance based on a target matrix and a DPI scale per axis, where 1 is
    /// square pixels at 96 DPI: <see cref="Default"/> divided by the largest scale that the matrix,
    /// after the DPI scale, applies in any direction, times the largest zoom expected later.
    /// </summary>
    public static float Compute(in Matrix3x2Float matrix, float dpiX, float dpiY, float maxZoomFactor = 1.0f)
    {
        Matrix3x2Float dpiDependentTransform = matrix * Matrix3x2Float.Scaling(dpiX, dpiY);
        float absMaxZoomFactor = (maxZoomFactor > 0) ? maxZoomFactor : -maxZoomFactor;
        return Default / (absMaxZoomFactor * ComputeMaximumScaleFactor(in dpiDependentTransform));
    }

    // The largest singular value of the matrix's linear (2x2) part: the most that it stretches any
    // vector. Translation does not scale, so it is left out.
    private static float ComputeMaximumScaleFactor(in Matrix3x2Float matrix)
    {
        double a = matrix.M11;
        double b = matrix.M12;
        double c = matrix.M21;
        double d = matrix.M22;
        double sumOfSquares = (a * a) + (b * b) + (c * c) + (d * d);
        double determinant = (a * d) - (b * c);
        double discriminant = Math.Max(0.0, (sumOfSquares * sumOfSquares) - (4.0 * determinant * determinant));
        return (float)Math.Sqrt((sumOfSquares + Math.Sqrt(discriminant)) / 2.0);
    }
}
