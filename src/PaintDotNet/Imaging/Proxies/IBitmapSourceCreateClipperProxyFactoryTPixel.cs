/*
 * Typed-pixel version of the clipper proxy: the factory casts to
 * IBitmapSourceCreateClipper<TPixel>. The proxy forwards both the typed CreateClipper and the
 * untyped one required by the base interface, checking its own disposal state before each call.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IBitmapSourceCreateClipperProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IBitmapSourceCreateClipperProxy<TPixel>((IBitmapSourceCreateClipper<TPixel>)objectRef, proxyOptions);
        }
    }

    internal sealed class IBitmapSourceCreateClipperProxy<TPixel>
        : ObjectRefProxy<IBitmapSourceCreateClipper<TPixel>>, IBitmapSourceCreateClipper<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSourceCreateClipperProxy(IBitmapSourceCreateClipper<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object's disposal state once, at construction; later calls check
            // the proxy instead.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource<TPixel> CreateClipper(RectInt32 rect)
        {
            VerifyNotDisposed();

            var clipper = InnerRef.CreateClipper(rect);
            return clipper;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
        {
            VerifyNotDisposed();

            // The cast to the untyped interface makes the inner object's untyped CreateClipper
            // run, since InnerRef's static type would otherwise select the typed overload.
            var clipper = ((IBitmapSourceCreateClipper)InnerRef).CreateClipper(rect);
            return clipper;
        }
    }
}
