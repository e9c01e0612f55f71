namespace PaintDotNet.Direct2D1;

/// <summary>
/// The kind of display the HDR tone map effect maps for; the values are those of <c>D2D1_HDRTONEMAP_DISPLAY_MODE</c>.
/// </summary>
public enum HdrToneMapDisplayMode
{
    Sdr = 0,
    Hdr = 1,
}
