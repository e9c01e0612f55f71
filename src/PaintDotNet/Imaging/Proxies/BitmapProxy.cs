/*
 * Wraps an IBitmap behind the same interface, forwarding reads, writes, locks and pixel copies to
 * InnerRef held by the ObjectRefProxy base; BitmapProxyFactory creates it from an IObjectRef.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies
{
    public partial class BitmapProxy
        : ObjectRefProxy<IBitmap>, IBitmap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitmapProxy(IBitmap objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Resolution;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Resolution = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLock Lock(
            RectInt32 rect,
            BitmapLockOptions lockOptions) => InnerRef.Lock(rect, lockOptions);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPalette(IPalette value) => InnerRef.SetPalette(value);

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PixelFormat;
        }

        /// <summary>
        /// Reads through a cast to IBitmapSource, so callers using that interface reach the inner
        /// object's IBitmapSource implementation, which can differ from the IBitmap one behind the
        /// settable Resolution above.
        /// </summary>
        Vector2Double IBitmapSource.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IBitmapSource)InnerRef).Resolution;
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Size;
        }

        /// <summary>
        /// Implements CopyPalette by calling GetPalette on the wrapped bitmap and returning its
        /// result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette CopyPalette() => InnerRef.GetPalette();

        /// <summary>
        /// Pointer, stride, byte size and optional rectangle pass straight through without being
        /// stored; a null srcRect reaches the inner call as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, RectInt32? srcRect) =>
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
    }
}
