/*
 * Typed-pixel counterpart of the window-creation proxy: the factory casts the object reference to
 * IBitmapCreateWindow<TPixel> and builds the proxy, which checks its own disposal state before
 * forwarding each call. The public methods return the typed bitmap or source from the inner
 * object. The explicit implementations of the untyped interfaces serve callers that hold only the
 * untyped view.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IBitmapCreateWindowProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IBitmapCreateWindowProxy<TPixel>((IBitmapCreateWindow<TPixel>)objectRef, proxyOptions);
        }
    }

    internal sealed class IBitmapCreateWindowProxy<TPixel>
        : ObjectRefProxy<IBitmapCreateWindow<TPixel>>, IBitmapCreateWindow<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapCreateWindowProxy(IBitmapCreateWindow<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap<TPixel> CreateWindow(RectInt32 rect)
        {
            VerifyNotDisposed();

            var bitmap = InnerRef.CreateWindow(rect);
            return bitmap;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect)
        {
            VerifyNotDisposed();

            // Casting InnerRef to the untyped interface calls its untyped CreateWindow; without
            // the cast, the call would bind to the typed overload declared on
            // IBitmapCreateWindow<TPixel>.
            var bitmap = ((IBitmapCreateWindow)InnerRef).CreateWindow(rect);
            return bitmap;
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

            // Same cast as in the untyped CreateWindow, here selecting the inner object's untyped
            // CreateClipper.
            var clipper = ((IBitmapSourceCreateClipper)InnerRef).CreateClipper(rect);
            return clipper;
        }
    }
}
