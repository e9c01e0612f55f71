namespace PaintDotNet.Native.LibPng;

/// <summary>
/// The interlace method of IHDR (PNG_INTERLACE_NONE, PNG_INTERLACE_ADAM7).
/// </summary>
internal enum LibPngInterlaceType
{
    None = 0,
    Adam7 = 1
}
