/*
 * Exposes an existing bitmap under a different pixel type without converting its pixels. Lock
 * locks the wrapped bitmap and passes its buffer pointer, stride and size to a SharedBitmapLock
 * typed as TPixelDst. CreateWindow and the clipper both return a window over this object, so
 * sub-regions keep the same reinterpretation.
 */
using PaintDotNet.Imaging.Quantization;
using PaintDotNet.Memory;
using PaintDotNet.Rendering;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    internal sealed partial class ReinterpretedBitmap<TPixelDst>
        : ReinterpretedBitmap,
        IBitmap<TPixelDst>
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        public ReinterpretedBitmap(IBitmap bitmap)
            : this(bitmap, (IPalette)null)
        {
        }

        public unsafe IBitmapLock<TPixelDst> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            var tk = Bitmap.Lock(rect, lockOptions);
            // The lock token is passed in along with its buffer details, so the typed lock is tied
            // to the underlying lock.
            return new SharedBitmapLock<TPixelDst>(tk, tk.Size, tk.Buffer, tk.BufferStride, tk.BufferSize);
        }

        public IBitmap<TPixelDst> CreateWindow(RectInt32 rect)
        {
            return new BitmapWindow<TPixelDst>(this, rect);
        }

        /// <summary>
        /// Clipping is implemented as a window, so a clipper over this bitmap is itself a TPixelDst
        /// bitmap.
        /// </summary>
        IBitmapSource<TPixelDst> IBitmapSourceCreateClipper<TPixelDst>.CreateClipper(RectInt32 rect)
        {
            return this.CreateWindow(rect);
        }
    }
}
