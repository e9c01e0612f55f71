/*
 * Maps each of the four WCS rendering intents to the Direct2D color management intent of the same
 * name; any other value throws an invalid-enum-argument exception built by ExceptionUtil.
 */
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Wcs;

internal static class WcsRenderingIntentExtensions
{
    public static ColorManagementRenderingIntent ToColorManagementRenderingIntent(this WcsRenderingIntent wcsRenderingIntent)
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
