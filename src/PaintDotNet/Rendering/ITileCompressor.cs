/*
 * Two tile compressor interfaces: one is generic over its pixel type and accepts surface, bitmap
 * and handle tiles, and the other makes each bitmap call generic. Tiles pass by ref so an
 * implementation can replace the object the caller holds, and each call returns a bool.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal interface ITileCompressor
    {
        bool CompressTile(ref IBitmap tile);
        bool CompressTile<TPixel>(ref IBitmap<TPixel> tile)
            where TPixel : unmanaged, INaturalPixelInfo;
    }

    internal interface ITileCompressor<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        bool CompressTile(ref RefHandle<ISurfaceRef<TPixel>> tile);
        bool CompressTile(ref IBitmap<TPixel> tile);
        bool CompressTile(ref RefHandle<IBitmap<TPixel>> tile);
    }
}
