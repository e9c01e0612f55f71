namespace PaintDotNet.Native.LibJpeg;

/// <summary>
/// The JFIF density unit (libjpeg's density_unit, one byte): 0 gives only the aspect ratio, 1 dots
/// per inch, 2 dots per centimetre.
/// </summary>
internal enum LibJpegDensityUnit : byte
{
    Unknown = 0,
    DotsPerInch = 1,
    DotsPerCentimeter = 2
}
