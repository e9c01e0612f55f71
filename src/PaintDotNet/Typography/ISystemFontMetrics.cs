/*
 * Supplies read-only fonts for the caption, small caption, menu, status and message roles.
 */
using PaintDotNet.Threading;

namespace PaintDotNet.Typography
{
    public interface ISystemFontMetrics
    {
        Font CaptionFont { get; }
        Font SmallCaptionFont { get; }
        Font MenuFont { get; }
        Font StatusFont { get; }
        Font MessageFont { get; }
    }
}
