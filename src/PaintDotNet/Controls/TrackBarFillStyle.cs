/*
 * Fill styles for a track bar; None is 0 and is the default.
 */
namespace PaintDotNet.Controls
{
    internal enum TrackBarFillStyle
    {
        None,
        Hue,
        HueCentered,
        SaturationHue,
    }
}
