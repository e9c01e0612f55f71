/*
 * Maps each WCS rendering intent to the Direct2D color management rendering intent of the same
 * name. Any other value, such as an integer cast to the enum, throws through
 * ExceptionUtil.InvalidEnumArgumentException.
 */
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Wcs;

internal static class WcsRenderingIntentExtensions
{
    public static ColorManagementRenderingIntent ToColorManagementRenderingIntent(
        this WcsRenderingIntent wcsRenderingIntent)
    {
        return wcsRenderingIntent switch
        {
            WcsRenderingIntent.Perceptual => ColorManagementRenderingIntent.Perceptual,
            WcsRenderingIntent.RelativeColorimetric => ColorManagementRenderingIntent.RelativeColorimetric,
            WcsRenderingIntent.Saturation => ColorManagementRenderingIntent.Saturation,
            WcsRenderingIntent.AbsoluteColorimetric => ColorManagementRenderingIntent.AbsoluteColorimetric,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(wcsRenderingIntent, nameof(wcsRenderingIntent)),
        };
    }
}
