/*
 * Defines proxy wrappers for bitmap-window, clipper and solid-color bitmap interfaces, each paired
 * with a factory. Each factory's CreateProxy casts the incoming IObjectRef to the interface its
 * proxy wraps and builds the proxy with the given options; an object of the wrong type throws
 * InvalidCastException at that cast. Each proxy derives from ObjectRefProxy<T> and forwards every
 * member to InnerRef, casting to a base or sibling interface when the member is declared there.
 * The generic TPixel variants implement both typed and untyped members, and send the untyped ones
 * explicitly through the untyped interface on the inner object.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// CreateProxy is the only type check: an objectRef that is not an IBitmapCreateWindow makes
    /// the cast throw before any proxy exists.
    /// </summary>
    internal sealed class BitmapCreateWindowProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BitmapCreateWindowProxy((IBitmapCreateWindow)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Holds the wrapped object as InnerRef through its base class and adds no state of its own.
    /// </summary>
    internal class BitmapCreateWindowProxy
        : ObjectRefProxy<IBitmapCreateWindow>,
        IBitmapCreateWindow
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitmapCreateWindowProxy(IBitmapCreateWindow objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap CreateWindow(RectInt32 rect)
        {
            // Returns the inner object's bitmap as is; results are not wrapped in further proxies.
            return InnerRef.CreateWindow(rect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource CreateClipper(RectInt32 rect)
        {
            // CreateClipper is reached by casting InnerRef to IBitmapSourceCreateClipper, the
            // interface that declares it.
            return ((IBitmapSourceCreateClipper)InnerRef).CreateClipper(rect);
        }
    }

    /// <summary>
    /// Works like the non-generic factory, but the cast needs the pixel-typed
    /// IBitmapCreateWindow&lt;TPixel&gt;, so an object with only the untyped interface fails here.
    /// </summary>
    internal sealed class BitmapCreateWindowProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BitmapCreateWindowProxy<TPixel>((IBitmapCreateWindow<TPixel>)objectRef, proxyOptions);
        }
    }

    internal class BitmapCreateWindowProxy<TPixel>
        : ObjectRefProxy<IBitmapCreateWindow<TPixel>>,
        IBitmapCreateWindow<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitmapCreateWindowProxy(IBitmapCreateWindow<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap<TPixel> CreateWindow(RectInt32 rect)
        {
            // Public typed overload; the explicit untyped member below keeps callers that see the
            // proxy as IBitmapCreateWindow on the inner object's untyped method.
            return InnerRef.CreateWindow(rect);
        }

        /// <summary>
        /// Explicit implementation reached only through an IBitmapCreateWindow reference; it
        /// forwards to the inner untyped CreateWindow instead of calling the typed overload.
        /// </summary>
        IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect)
        {
            return ((IBitmapCreateWindow)InnerRef).CreateWindow(rect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource<TPixel> CreateClipper(RectInt32 rect)
        {
            // Typed clipper, reached by casting InnerRef to IBitmapSourceCreateClipper<TPixel>.
            return ((IBitmapSourceCreateClipper<TPixel>)InnerRef).CreateClipper(rect);
        }

        /// <summary>
        /// Untyped clipper for IBitmapSourceCreateClipper callers, forwarded the same way as the
        /// untyped CreateWindow above.
        /// </summary>
        IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
        {
            return ((IBitmapSourceCreateClipper)InnerRef).CreateClipper(rect);
        }
    }

    internal sealed class BitmapSourceCreateClipperProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Wraps any object that implements IBitmapSourceCreateClipper; other types throw at
            // this cast.
            return new BitmapSourceCreateClipperProxy((IBitmapSourceCreateClipper)objectRef, proxyOptions);
        }
    }

    internal class BitmapSourceCreateClipperProxy
        : ObjectRefProxy<IBitmapSourceCreateClipper>,
        IBitmapSourceCreateClipper
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitmapSourceCreateClipperProxy(IBitmapSourceCreateClipper objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource CreateClipper(RectInt32 rect)
        {
            // InnerRef is already typed as IBitmapSourceCreateClipper here, so no cast is needed.
            return InnerRef.CreateClipper(rect);
        }
    }

    internal sealed class BitmapSourceCreateClipperProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BitmapSourceCreateClipperProxy<TPixel>((IBitmapSourceCreateClipper<TPixel>)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Pairs a public typed CreateClipper with an explicit untyped one, in the same way as
    /// BitmapCreateWindowProxy&lt;TPixel&gt;.
    /// </summary>
    internal class BitmapSourceCreateClipperProxy<TPixel>
        : ObjectRefProxy<IBitmapSourceCreateClipper<TPixel>>,
        IBitmapSourceCreateClipper<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitmapSourceCreateClipperProxy(IBitmapSourceCreateClipper<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource<TPixel> CreateClipper(RectInt32 rect)
        {
            return InnerRef.CreateClipper(rect);
        }

        /// <summary>
        /// Callers holding an IBitmapSourceCreateClipper reference get the inner object's untyped
        /// result here.
        /// </summary>
        IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
        {
            return ((IBitmapSourceCreateClipper)InnerRef).CreateClipper(rect);
        }
    }

    internal sealed class SolidColorBitmapSourceProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Only ISolidColorBitmapSource<TPixel> is accepted; since TPixel is a value type, the
            // pixel type must match exactly for the cast to succeed.
            return new SolidColorBitmapSourceProxy<TPixel>((ISolidColorBitmapSource<TPixel>)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Color comes from the typed interface, while the IBitmapSource members are reached by casting
    /// InnerRef to IBitmapSource, where they are declared.
    /// </summary>
    internal class SolidColorBitmapSourceProxy<TPixel>
        : ObjectRefProxy<ISolidColorBitmapSource<TPixel>>,
        ISolidColorBitmapSource<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SolidColorBitmapSourceProxy(ISolidColorBitmapSource<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public TPixel Color
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Color;
        }

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IBitmapSource)InnerRef).PixelFormat;
        }

        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IBitmapSource)InnerRef).Resolution;
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IBitmapSource)InnerRef).Size;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette CopyPalette()
        {
            return ((IBitmapSource)InnerRef).CopyPalette();
        }

        /// <summary>
        /// Passes the pointer, stride, byte size and optional rectangle through unchanged; the
        /// proxy does no checking of its own, so the buffer rules are those of the inner
        /// CopyPixels.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, RectInt32? srcRect)
        {
            ((IBitmapSource)InnerRef).CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }
    }

    internal sealed class SolidColorBitmapProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new SolidColorBitmapProxy<TPixel>((ISolidColorBitmap<TPixel>)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Combines IBitmap&lt;TPixel&gt;, IBitmap, ISolidColorBitmapSource&lt;TPixel&gt; and
    /// IBitmapSource members, each forwarded by casting InnerRef to the interface that declares it.
    /// </summary>
    internal class SolidColorBitmapProxy<TPixel>
        : ObjectRefProxy<ISolidColorBitmap<TPixel>>,
        ISolidColorBitmap<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SolidColorBitmapProxy(ISolidColorBitmap<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Typed Lock for IBitmap&lt;TPixel&gt; callers; the explicit IBitmap.Lock below returns
        /// the untyped lock for the same rectangle and options.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            return ((IBitmap<TPixel>)InnerRef).Lock(rect, lockOptions);
        }

        /// <summary>
        /// Resolution can be set through IBitmap, while IBitmapSource.Resolution below is a
        /// separate get-only explicit member; both forward to InnerRef.
        /// </summary>
        public Vector2Double Resolution 
        { 
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IBitmap)InnerRef).Resolution;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IBitmap)InnerRef).Resolution = value;
        }

        IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            return ((IBitmap)InnerRef).Lock(rect, lockOptions);
        }

        /// <summary>
        /// The palette is handed to the inner bitmap; the proxy keeps no copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPalette(IPalette value)
        {
            ((IBitmap)InnerRef).SetPalette(value);
        }

        /// <summary>
        /// Color is read through ISolidColorBitmapSource&lt;TPixel&gt;, since InnerRef's static
        /// type is ISolidColorBitmap&lt;TPixel&gt;.
        /// </summary>
        public TPixel Color
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((ISolidColorBitmapSource<TPixel>)InnerRef).Color;
        }

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IBitmapSource)InnerRef).PixelFormat;
        }

        /// <summary>
        /// Reached only through an IBitmapSource reference; it forwards to the inner
        /// IBitmapSource.Resolution rather than the settable IBitmap one.
        /// </summary>
        Vector2Double IBitmapSource.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IBitmapSource)InnerRef).Resolution;
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IBitmapSource)InnerRef).Size;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette CopyPalette()
        {
            return ((IBitmapSource)InnerRef).CopyPalette();
        }

        /// <summary>
        /// Forwards to the inner IBitmapSource.CopyPixels with the same arguments, as in
        /// SolidColorBitmapSourceProxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, RectInt32? srcRect)
        {
            ((IBitmapSource)InnerRef).CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }
    }
}
