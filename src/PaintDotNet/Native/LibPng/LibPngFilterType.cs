namespace PaintDotNet.Native.LibPng;

/// <summary>
/// The filter method of IHDR and png_set_filter (PNG_FILTER_TYPE_BASE is the only one of the PNG
/// standard).
/// </summary>
internal enum LibPngFilterType
{
    Base = 0
}
