using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Helpers for picking how finely curves are split into line segments when geometry is flattened.
/// </summary>
public static partial class FlatteningTolerance
{
    /// <summary>
    /// Computes a flattening tolerance based on a target matrix.
    /// </summary>
    /// <param name="matrix">The target transform matrix.</param>
    /// <param name="dpi">The assumed DPI, where (1, 1) is square pixels and 96 DPI.</param>
    /// <param name="maxZoomFactor">
    /// The maximum scale factor that the resulting path should be expected to scale to.
    /// Specify zero or one when no further scaling is expected.
    /// </param>
    /// <returns>
    /// A tolerance value that can be used to ensure that the bounds of the target geometry has
    /// an error of less than .25 device independent pixels from the actual bounds.
    /// Use the <see cref="Default"/> constant for a tolerance that is a balance between
    /// speed and output quality.
    /// </returns>
    public static float Compute(in Matrix3x2Float matrix, Vector2Float dpi, float maxZoomFactor = 1.0f)
    {
        return Compute(in matrix, dpi.X, dpi.Y, maxZoomFactor);
    }

    /// <summary>
    /// The default flattening tolerance used when creating a stroked geometry.
    /// </summary>
    public const float Default = .25f;
}
