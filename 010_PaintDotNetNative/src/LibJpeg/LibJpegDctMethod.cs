namespace PaintDotNet.Native.LibJpeg;

/// <summary>
/// The DCT methods of libjpeg's J_DCT_METHOD (JDCT_*): slow but accurate integer, fast integer,
/// floating point.
/// </summary>
internal enum LibJpegDctMethod
{
    IntegerSlow = 0,
    IntegerFast = 1,
    Float = 2
}
