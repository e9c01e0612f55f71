namespace PaintDotNet.Direct2D1;

/// <summary>
/// How colours outside the destination gamut are mapped (the ICC rendering intents); the values are those of <c>D2D1_COLORMANAGEMENT_RENDERING_INTENT</c>.
/// </summary>
public enum ColorManagementRenderingIntent
{
    Perceptual = 0,
    RelativeColorimetric = 1,
    Saturation = 2,
    AbsoluteColorimetric = 3,
}
