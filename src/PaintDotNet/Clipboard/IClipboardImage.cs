/*
 * An image read from the clipboard and held as an object reference. Its format and size can be
 * queried, and its pixels can be locked or copied into a caller's buffer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Clipboard;

// Members as forwarded by IClipboardImageProxyFactory.cs.
public interface IClipboardImage
    : IInternalImpl, IObjectRef
{
    IColorContext ColorContext { get; }

    IBitmapLock Lock();

    PixelFormat PixelFormat { get; }

    Vector2Double Resolution { get; }

    SizeInt32 Size { get; }

    unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect);

    IPalette GetPalette();
}
