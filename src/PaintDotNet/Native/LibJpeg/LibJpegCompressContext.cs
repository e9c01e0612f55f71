/*
 * Compression context whose teardown hands the held cinfo pointer to
 * LibJpegMethods.DestroyCompress when the base class disposes it.
 */
namespace PaintDotNet.Native.LibJpeg;

internal sealed class LibJpegCompressContext
    : LibJpegContext
{
    internal LibJpegCompressContext(nint cinfoPtr)
        : base(cinfoPtr)
    {
    }

    private protected override void DestroyStruct(nint cinfoPtr)
    {
        LibJpegMethods.DestroyCompress(cinfoPtr);
    }
}
