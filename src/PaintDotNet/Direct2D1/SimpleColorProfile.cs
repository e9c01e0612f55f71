using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// A colour space given by its primaries, white point and transfer curve. The fields are laid out
/// as in <c>D2D1_SIMPLE_COLOR_PROFILE</c>, so the two convert by a bit copy.
/// </summary>
/// <param name="RedPrimary">The xy chromaticity of the red primary.</param>
/// <param name="GreenPrimary">The xy chromaticity of the green primary.</param>
/// <param name="BluePrimary">The xy chromaticity of the blue primary.</param>
/// <param name="WhitePointXZ">The X and Z of the white point, with its Y taken as 1.</param>
/// <param name="Gamma">The transfer curve.</param>
public readonly record struct SimpleColorProfile(
    Point2Float RedPrimary,
    Point2Float GreenPrimary,
    Point2Float BluePrimary,
    Point2Float WhitePointXZ,
    SimpleColorProfileGamma Gamma)
{
    /// <summary>
    /// Throws <see cref="ArgumentException"/> when a coordinate is not a finite number, or the
    /// white point is not positive, or the gamma is not one of the known curves.
    /// </summary>
    public void Validate()
    {
        if (!IsFinite(this.RedPrimary) || !IsFinite(this.GreenPrimary) || !IsFinite(this.BluePrimary))
        {
            throw new ArgumentException("The primaries must be finite chromaticity coordinates");
        }

        if (!IsFinite(this.WhitePointXZ) || this.WhitePointXZ.X <= 0 || this.WhitePointXZ.Y <= 0)
        {
            throw new ArgumentException("The white point must have a positive, finite X and Z");
        }

        if (this.Gamma is not (SimpleColorProfileGamma.Srgb or SimpleColorProfileGamma.Linear or SimpleColorProfileGamma.G2084))
        {
            throw new ArgumentException($"The gamma {this.Gamma} is not a known transfer curve");
        }
    }

    private static bool IsFinite(Point2Float point)
    {
        return float.IsFinite(point.X) && float.IsFinite(point.Y);
    }
}
