/*
 * Decompression context whose teardown hands the held cinfo pointer to
 * LibJpegMethods.DestroyDecompress when the base class disposes it.
 */
namespace PaintDotNet.Native.LibJpeg;

internal sealed class LibJpegDecompressContext
    : LibJpegContext
{
    internal LibJpegDecompressContext(nint cinfoPtr)
        : base(cinfoPtr)
    {
    }

    private protected override void DestroyStruct(nint cinfoPtr)
    {
        LibJpegMethods.DestroyDecompress(cinfoPtr);
    }
}
