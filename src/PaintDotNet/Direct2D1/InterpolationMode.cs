using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="D2D1_INTERPOLATION_MODE"/>.
/// </summary>
/// <remarks>
/// These are not powers of two.
/// </remarks>
public enum InterpolationMode
{
    /// <summary>
    /// Sequential values rather than flags, so they cannot be combined.
    /// </summary>
    NearestNeighbor = 0,
    Linear = 1,
    Cubic = 2,
    MultisampleLinear = 3,
    Anisotropic = 4,
    HighQualityCubic = 5,
}
