using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Members as forwarded by IBitmapSourceMetadataOnlyTransformProxyFactoryTPixel.cs.
internal interface IBitmapSourceMetadataOnlyTransform<TPixel>
    : IBitmapSourceTransform, IBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
    IBitmapSource<TPixel> Source { get; }

    PixelFormat PixelFormat { get; }

    Vector2Double Resolution { get; }

    SizeInt32 Size { get; }

    unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect);

    IPalette GetPalette();
}
