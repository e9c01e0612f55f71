/*
 * The same image as IClipboardImage, with its pixel type fixed by TPixel, so Lock gives a lock
 * typed to those pixels.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Clipboard;

// Members as forwarded by IClipboardImageProxyFactory.T.cs.
public interface IClipboardImage<TPixel>
    : IClipboardImage, IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
    IBitmapLock<TPixel> Lock();

    IColorContext ColorContext { get; }

    PixelFormat PixelFormat { get; }

    Vector2Double Resolution { get; }

    SizeInt32 Size { get; }

    unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect);

    IPalette GetPalette();
}
