/*
 * Device bitmap sizing: the exact requested size, or rounded up to a power of two, so a 300-pixel
 * edge becomes 512.
 */
namespace PaintDotNet.Canvas;

internal enum DeviceBitmapAllocateMode
{
    ExactSize,

    Pow2RoundUpSize
}
