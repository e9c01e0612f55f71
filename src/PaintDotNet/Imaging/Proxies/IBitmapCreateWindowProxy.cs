/*
 * Wraps an IBitmapCreateWindow object reference in a proxy that forwards window and clipper
 * creation to it. The factory casts the incoming IObjectRef to that interface and builds the
 * proxy. Each forwarding method first checks that the proxy itself is not disposed, then hands
 * back exactly what the wrapped object returns.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IBitmapCreateWindowProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IBitmapCreateWindowProxy((IBitmapCreateWindow)objectRef, proxyOptions);
        }
    }

    internal sealed class IBitmapCreateWindowProxy
        : ObjectRefProxy<IBitmapCreateWindow>, IBitmapCreateWindow
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapCreateWindowProxy(IBitmapCreateWindow objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the target's own state, separately from the proxy check each method makes, so
            // a target disposed before wrapping is caught at construction.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap CreateWindow(RectInt32 rect)
        {
            VerifyNotDisposed();

            var bitmap = InnerRef.CreateWindow(rect);
            return bitmap;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource CreateClipper(RectInt32 rect)
        {
            VerifyNotDisposed();

            var clipper = InnerRef.CreateClipper(rect);
            return clipper;
        }
    }
}
