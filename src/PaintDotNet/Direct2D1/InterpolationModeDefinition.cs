namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <c>D2D1_INTERPOLATION_MODE_DEFINITION</c>.
/// </summary>
/// <remarks>
/// These are not powers of two.
/// </remarks>
public enum InterpolationModeDefinition
{
    NearestNeighbor = 0,
    Linear = 1,
    Cubic = 2,
    MultisampleLinear = 3,
    Anisotropic = 4,
    HighQualityCubic = 5,
    /// <summary>
    /// Values 0 to 5 match InterpolationMode. Fant and MipmapLinear exist only in this definition
    /// set.
    /// </summary>
    Fant = 6,
    MipmapLinear = 7
}
