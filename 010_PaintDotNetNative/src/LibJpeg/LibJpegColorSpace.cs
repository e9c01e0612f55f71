namespace PaintDotNet.Native.LibJpeg;

/// <summary>
/// The colour spaces of libjpeg(-turbo)'s J_COLOR_SPACE (JCS_*), passed to and read from the
/// native library as their int values.
/// </summary>
internal enum LibJpegColorSpace
{
    Unknown = 0,
    Grayscale = 1,
    Rgb = 2,
    YCbCr = 3,
    Cmyk = 4,
    Ycck = 5,
    ExtRgb = 6,
    ExtRgbx = 7,
    ExtBgr = 8,
    ExtBgrx = 9,
    ExtXbgr = 10,
    ExtXrgb = 11,
    ExtRgba = 12,
    ExtBgra = 13,
    ExtAbgr = 14,
    ExtArgb = 15,
    Rgb565 = 16
}
