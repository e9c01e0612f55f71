/*
 * Converts GDI+ dash styles to the UI media dash styles, one case per named pattern. Any other
 * value, such as Custom, throws an invalid-enum exception.
 */
using System.Drawing.Drawing2D;
using DashStyleMedia = PaintDotNet.UI.Media.DashStyle;
using DashStyles = PaintDotNet.UI.Media.DashStyles;

namespace PaintDotNet.Drawing
{
    internal static class DashStyleUtil
    {
        public static DashStyleMedia ToMedia(DashStyle gdipDashStyle)
        {
            return gdipDashStyle switch
            {
                DashStyle.Solid => DashStyles.Solid,
                DashStyle.Dash => DashStyles.Dash,
                DashStyle.Dot => DashStyles.Dot,
                DashStyle.DashDot => DashStyles.DashDot,
                DashStyle.DashDotDot => DashStyles.DashDotDot,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(gdipDashStyle)
            };
        }
    }
}
