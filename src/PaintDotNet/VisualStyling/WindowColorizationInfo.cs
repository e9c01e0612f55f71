/*
 * An immutable set of window colorization values: a ColorPrevalence flag plus accent and caption
 * text colors for active and inactive windows, each returned unchanged from its constructor
 * parameter.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.VisualStyling;

internal readonly struct WindowColorizationInfo(
    bool colorPrevalence,
    SrgbColorA accentColor,
    SrgbColorA accentColorInactive,
    SrgbColorA captionTextColor,
    SrgbColorA inactiveCaptionTextColor
)
{
    public bool ColorPrevalence => colorPrevalence;

    public SrgbColorA AccentColor => accentColor;

    public SrgbColorA AccentColorInactive => accentColorInactive;

    public SrgbColorA CaptionTextColor => captionTextColor;

    public SrgbColorA InactiveCaptionTextColor => inactiveCaptionTextColor;
}
