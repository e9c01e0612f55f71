/*
 * Defines an operation that combines a run of source pixels into destination pixels.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal interface IPixelExtentBinaryOp<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        unsafe void Apply(TPixel* pDst, TPixel* pSrc, nint count);
    }
}
