namespace PaintDotNet.Imaging;

/// <summary>
/// How the alpha channel of a bitmap made from a GDI bitmap is read; values equal the native WICBitmapAlphaChannelOption.
/// </summary>
public enum BitmapAlphaChannelOption
{
    UseAlpha = 0,
    UsePremultipliedAlpha = 1,
    IgnoreAlpha = 2,
}
