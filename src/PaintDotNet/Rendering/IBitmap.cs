/*
 * A bitmap exposes its size and pixel format and grants pixel access through LockPixels for a
 * stated intent and region; the caller gives the returned lock back to UnlockPixels.
 */
using System;
using System.Windows;
using PaintDotNet.Threading;

namespace PaintDotNet.Rendering
{
    public enum BitmapLockIntent
    {
        ReadWrite,
        ReadOnly,
        WriteOnly
    }

    public enum BitmapPixelFormat
    {
        /// <summary>
        /// The only member, so PixelFormat has one possible value.
        /// </summary>
        Bgra32
    }

    public interface IBitmap
    {
        int Width { get; }
        int Height { get; }
        BitmapPixelFormat PixelFormat { get; }
        BitmapLock LockPixels(BitmapLockIntent intent, Int32Rect bounds);
        void UnlockPixels(BitmapLock surfaceLock);
    }

    public interface IBitmapRenderTarget
        : IRenderTarget,
          IThreadAffinitizedObject,
          IDisposable
    {
        IBitmap Bitmap { get; }
    }
}
