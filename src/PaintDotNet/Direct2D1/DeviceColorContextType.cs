namespace PaintDotNet.Direct2D1;

/// <summary>
/// How a device color context describes its color space (the values of D2D1_COLOR_CONTEXT_TYPE).
/// </summary>
public enum DeviceColorContextType
{
    /// <summary>An ICC color profile.</summary>
    Profile = 0,

    /// <summary>A simple color profile (primaries, white point and gamma).</summary>
    Simple = 1,

    /// <summary>A DXGI color space.</summary>
    Dxgi = 2,

    // The longer name the imaging factory extensions use for Simple.
    SimpleColorProfile = Simple
}
