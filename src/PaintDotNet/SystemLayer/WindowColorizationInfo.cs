/*
 * Immutable snapshot of window colorization settings: the ColorPrevalence flag, the accent color
 * for active and inactive windows, and the caption text color for each state. The constructor
 * copies its five arguments into readonly fields, and each property returns its field unchanged,
 * so a value never changes after construction. As a readonly struct it is passed around by copy,
 * so holders cannot alter one another's values.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.SystemLayer
{
    internal readonly struct WindowColorizationInfo
    {
        private readonly bool colorPrevalence;
        private readonly ColorBgra32 accentColor;
        private readonly ColorBgra32 accentColorInactive;
        private readonly ColorBgra32 captionTextColor;
        private readonly ColorBgra32 inactiveCaptionTextColor;

        public bool ColorPrevalence => this.colorPrevalence;

        public ColorBgra32 AccentColor => this.accentColor;
        public ColorBgra32 AccentColorInactive => this.accentColorInactive;

        public ColorBgra32 CaptionTextColor => this.captionTextColor;
        public ColorBgra32 InactiveCaptionTextColor => this.inactiveCaptionTextColor;

        public WindowColorizationInfo(bool colorPrevalence, ColorBgra32 accentColor, ColorBgra32 accentColorInactive, ColorBgra32 captionTextColor, ColorBgra32 inactiveCaptionTextColor)
        {
            this.colorPrevalence = colorPrevalence;

            this.accentColor = accentColor;
            this.accentColorInactive = accentColorInactive;

            this.captionTextColor = captionTextColor;
            this.inactiveCaptionTextColor = inactiveCaptionTextColor;
        }
    }
}
