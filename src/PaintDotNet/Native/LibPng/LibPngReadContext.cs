/*
 * Read-side libpng context that, on teardown, passes both its png struct and info pointers to
 * LibPngMethods.DestroyReadStruct.
 */
namespace PaintDotNet.Native.LibPng;

internal sealed class LibPngReadContext
    : LibPngContext
{
    internal LibPngReadContext(nint pngStructPtr, nint pngInfoPtr)
        : base(pngStructPtr, pngInfoPtr)
    {
    }

    private protected override void DestroyStruct(nint pngStructPtr, nint pngInfoPtr)
    {
        LibPngMethods.DestroyReadStruct(pngStructPtr, pngInfoPtr);
    }
}
