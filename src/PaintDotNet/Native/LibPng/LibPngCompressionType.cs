namespace PaintDotNet.Native.LibPng;

/// <summary>
/// The compression method of IHDR and iCCP (PNG_COMPRESSION_TYPE_BASE: deflate).
/// </summary>
internal enum LibPngCompressionType
{
    Base = 0
}
