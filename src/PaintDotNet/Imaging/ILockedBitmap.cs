/*
 * Joins a bitmap with a bitmap lock and exposes the locked pixel format and size.
 */
#nullable enable

using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal interface ILockedBitmap
        : IBitmap,
          IBitmapLock
    {
        PixelFormat PixelFormat { get; }

        SizeInt32 Size { get; }
    }
}
