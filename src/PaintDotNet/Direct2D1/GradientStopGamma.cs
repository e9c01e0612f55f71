namespace PaintDotNet.Direct2D1;

/// <summary>
/// No explicit values: Srgb is 0 and Linear is 1.
/// </summary>
public enum GradientStopGamma
{
    Srgb,
    Linear,
    // The older name that IDeviceContext2Proxy uses: interpolation in gamma 2.2 (sRGB).
    Gamma22 = Srgb
}
