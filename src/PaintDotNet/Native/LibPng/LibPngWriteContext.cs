/*
 * Write-side libpng context that, on teardown, passes both its png struct and info pointers to
 * LibPngMethods.DestroyWriteStruct.
 */
namespace PaintDotNet.Native.LibPng;

internal sealed class LibPngWriteContext
    : LibPngContext
{
    internal LibPngWriteContext(nint pngStructPtr, nint pngInfoPtr)
        : base(pngStructPtr, pngInfoPtr)
    {
    }

    private protected override void DestroyStruct(nint pngStructPtr, nint pngInfoPtr)
    {
        LibPngMethods.DestroyWriteStruct(pngStructPtr, pngInfoPtr);
    }
}
