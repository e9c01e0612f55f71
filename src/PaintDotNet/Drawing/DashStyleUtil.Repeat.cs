/*
 * Maps a GDI+ DashStyle to the matching preset UI dash style; DashStyle.Custom and any unlisted
 * value raise an invalid-enum exception.
 */
using System.Drawing.Drawing2D;
using UI = PaintDotNet.UI.Media;

namespace PaintDotNet.Drawing
{
    internal static class DashStyleUtil
    {
        public static UI.DashStyle ToMedia(DashStyle gdipDashStyle)
        {
            switch (gdipDashStyle)
            {
                case DashStyle.Solid:
                    return UI.DashStyles.Solid;

                case DashStyle.Dash:
                    return UI.DashStyles.Dash;

                case DashStyle.DashDot:
                    return UI.DashStyles.DashDot;

                case DashStyle.DashDotDot:
                    return UI.DashStyles.DashDotDot;

                case DashStyle.Dot:
                    return UI.DashStyles.Dot;

                // DashStyle.Custom has no preset counterpart here and lands in this branch.
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(gdipDashStyle);
            }
        }
    }
}
