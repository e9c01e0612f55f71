using System.Numerics;

namespace PaintDotNet.Numerics;

/// <summary>
/// Provides extensions to <see cref="Matrix4x4"/>.
/// </summary>
internal static class Matrix4x4Extensions
{
    /// <summary>
    /// Determines if the matrix represents a transformation suitable for use as a the parameter to
    /// <see cref="IDrawingContext.Transform"/>. What makes it "drawing" transformation safe:
    /// <code>(M14 == 0) &amp;&amp; (M24 == 0) &amp;&amp; (M34 == 0) &amp;&amp; (M44 == 1)</code>
    /// </summary>
    public static bool Is4x3Matrix(this in Matrix4x4 matrix)
    {
        // Exact float comparison is deliberate: the last column must be precisely (0, 0, 0, 1), so
        // a matrix with any perspective or projective term is rejected rather than tolerated.
        return
            matrix.M14 == 0F &&
            matrix.M24 == 0F &&
            matrix.M34 == 0F &&
            matrix.M44 == 1F;
    }
}
