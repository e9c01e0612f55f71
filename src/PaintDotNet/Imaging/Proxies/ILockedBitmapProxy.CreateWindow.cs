using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// The window and clipper members of ILockedBitmap&lt;TPixel&gt;, which GeneratedProxies.cs
    /// (made for an interface without them) does not forward; forwarded the same way, with the
    /// disposed check first.
    /// </summary>
    internal sealed partial class ILockedBitmapProxy<TPixel>
    {
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap<TPixel>? CreateWindow(RectInt32 rect)
        {
            VerifyNotDisposed();
            return InnerRef.CreateWindow(rect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmap? IBitmapCreateWindow.CreateWindow(RectInt32 rect)
        {
            VerifyNotDisposed();
            return ((IBitmapCreateWindow)InnerRef).CreateWindow(rect);
        }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource<TPixel>? CreateClipper(RectInt32 rect)
        {
            VerifyNotDisposed();
            return InnerRef.CreateClipper(rect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmapSource? IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
        {
            VerifyNotDisposed();
            return ((IBitmapSourceCreateClipper)InnerRef).CreateClipper(rect);
        }
    }
}
