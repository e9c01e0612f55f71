namespace PaintDotNet.Imaging.ColorAlgorithms;

/// <summary>
/// Blends two colours channel by channel; a dither offset (in [0, 1)) rounds each channel up or
/// down so that neighbouring pixels of a smooth blend do not band.
/// </summary>
internal static class ColorLerp
{
    public static byte Lerp(byte from, byte to, float t, float dither)
    {
        float value = from + ((to - from) * t) + dither;
        return (byte)Math.Clamp((int)value, 0, 255);
    }

    public static ColorBgra32 Lerp(ColorBgra32 from, ColorBgra32 to, float t, float dither)
    {
        return ColorBgra32.FromBgra(
            Lerp(from.B, to.B, t, dither),
            Lerp(from.G, to.G, t, dither),
            Lerp(from.R, to.R, t, dither),
            Lerp(from.A, to.A, t, dither));
    }
}
