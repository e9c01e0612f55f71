/*
 * Wraps an IBitmapSourceCreateClipper object reference so that clipper creation goes through a
 * proxy. The factory casts the reference and builds the proxy, and the constructor checks that the
 * target is not disposed. CreateClipper checks the proxy before returning the inner object's
 * clipper unchanged.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IBitmapSourceCreateClipperProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IBitmapSourceCreateClipperProxy((IBitmapSourceCreateClipper)objectRef, proxyOptions);
        }
    }

    internal sealed class IBitmapSourceCreateClipperProxy
        : ObjectRefProxy<IBitmapSourceCreateClipper>, IBitmapSourceCreateClipper
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSourceCreateClipperProxy(IBitmapSourceCreateClipper objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource CreateClipper(RectInt32 rect)
        {
            VerifyNotDisposed();

            // The rectangle is passed through as given; the proxy itself does no bounds checking.
            var clipper = InnerRef.CreateClipper(rect);
            return clipper;
        }
    }
}
