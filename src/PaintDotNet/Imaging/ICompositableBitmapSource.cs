/*
 * A bitmap source that can copy its pixels, from a source offset, blended against a float
 * destination region through a caller-supplied four-float function.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Members as forwarded by ICompositableBitmapSourceProxy.Internal.cs.
internal interface ICompositableBitmapSource
    : IBitmapSource
{
    void CopyPixelsComposited<TBlendFunc>(RegionPtr<ColorRgba128Float> output, RegionPtr<ColorRgba128Float> dst, Point2Int32 sourceOffset, TBlendFunc blendFunc) where TBlendFunc : IVector4FloatBinaryFunc;
}
