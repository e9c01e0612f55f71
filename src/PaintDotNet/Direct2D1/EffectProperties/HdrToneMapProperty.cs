/*
 * Indexes tone-map properties: input and output maximum luminance, and SDR or HDR display mode.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum HdrToneMapDisplayMode
{
    Sdr = 0,
    Hdr = 1,
}

public enum HdrToneMapProperty
{
    InputMaxLuminance = 0,
    OutputMaxLuminance = 1,
    DisplayMode = 2,
}
