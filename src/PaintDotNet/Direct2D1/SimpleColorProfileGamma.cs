namespace PaintDotNet.Direct2D1;

/// <summary>
/// The transfer curve of a <see cref="SimpleColorProfile"/>; the values are those of
/// <c>D2D1_GAMMA1</c>.
/// </summary>
public enum SimpleColorProfileGamma
{
    /// <summary>
    /// The sRGB curve (about gamma 2.2).
    /// </summary>
    Srgb = 0,

    /// <summary>
    /// Linear light (gamma 1.0).
    /// </summary>
    Linear = 1,

    /// <summary>
    /// SMPTE ST 2084, the perceptual quantizer of HDR10.
    /// </summary>
    G2084 = 2,
}
