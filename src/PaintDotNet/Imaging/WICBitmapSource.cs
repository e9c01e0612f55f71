/*
 * Wraps a native WIC bitmap source as an IBitmapSource. The constructor reads the pixel format and
 * size once and caches them, while resolution, palette and pixel copies go to the native object on
 * each call through a SelfHandle, which first checks that the wrapper is not disposed. Static
 * factories query an IUnknown for IWICBitmapSource and then build either the plain wrapper or a
 * typed WICBitmapSource<TPixel>, picked from the requested interface and the native pixel format.
 * A parallel set of factories does the same for object-ref proxies. The generic subclass builds a
 * typed wrapper only when the native format matches TPixel.
 */
using System.Collections.Frozen;
using System.Collections.Immutable;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using static PaintDotNet.NativeConstructs;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICBitmapSource>]
internal unsafe class WICBitmapSource
    : WICBitmapObjectBase,
    IBitmapSource
{
    /// <summary>
    /// Read from the native object in the constructor and never refreshed, so PixelFormat doesn't
    /// cost a native call.
    /// </summary>
    private readonly PixelFormat pixelFormat;
    /// <summary>
    /// Cached from GetSize; the native unsigned width and height are cast to int.
    /// </summary>
    private readonly SizeInt32 size;

    #region Construction

    public WICBitmapSource(IWICBitmapSource* pObject)
        : base((IUnknown*)(PIWICBitmapSource)pObject)
    {
        this.pixelFormat = GetPixelFormat(pObject);

        uint width;
        uint height;

        using var tunnel = new ExceptionTunnel();
        var hr = pObject->GetSize(&width, &height);
        tunnel.ThrowOnError(hr);
        this.size = new SizeInt32((int)width, (int)height);

        // Keeps this instance reachable until the native calls above have returned.
        GC.KeepAlive(this);
    }

    internal static WICBitmapSource Create(IWICBitmapSource* pObject) => new(pObject);

    /// <summary>
    /// Returns null instead of throwing when the object doesn't expose IWICBitmapSource. The local
    /// ComPtr is released when the method returns.
    /// </summary>
    internal static WICBitmapSource? TryCreate(IUnknown* pUnknown)
    {
        using var spObject = default(ComPtr<IWICBitmapSource>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapSource>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? Create(spObject.Get()) : null;
    }

    #endregion

    #region IBitmapSource

    public PixelFormat PixelFormat => this.pixelFormat;
    public SizeInt32 Size => this.size;

    /// <summary>
    /// Queries the native object on every read. The X and Y values are returned exactly as WIC
    /// reports them.
    /// </summary>
    public unsafe Vector2Double Resolution
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();

            double dpiX;
            double dpiY;

            using var tunnel = new ExceptionTunnel();
            var hr = selfHandle.pWICBitmapSource->GetResolution(&dpiX, &dpiY);
            tunnel.ThrowOnError(hr);

            return new(dpiX, dpiY);
        }
    }

    /// <summary>
    /// Returns null when the source has no palette, and throws for any other failure. Errors from
    /// the factory and from CreatePalette are thrown directly by hr.ThrowOnError, outside the
    /// tunnel.
    /// </summary>
    public IPalette? GetPalette()
    {
        using var selfHandle = AcquireSelfHandle();

        using var spWICImagingFactory = default(ComPtr<IWICImagingFactory2>);
        var hr = WIC.GetImagingFactory(spWICImagingFactory.GetAddressOf());
        hr.ThrowOnError();

        // An empty palette is created first because CopyPalette fills a palette object supplied by
        // the caller.
        using var spPalette = default(ComPtr<IWICPalette>);
        hr = spWICImagingFactory.Get()->CreatePalette(spPalette.GetAddressOf());
        hr.ThrowOnError();

        using var tunnel = new ExceptionTunnel();

        hr = selfHandle.pWICBitmapSource->CopyPalette(spPalette);
        // These two results mean "no palette here", not an error. The tunnel is cleared so that
        // leaving the using block does not report them.
        if (hr == WINCODEC_ERR_PALETTEUNAVAILABLE
            || hr == E_NOTIMPL)
        {
            tunnel.Clear();
            return null;
        }

        tunnel.ThrowOnError(hr);
        // Wraps the filled palette as an IPalette object ref; NotNull asserts that the wrapper was
        // created.
        return ComObjectRef.CreateRef<IPalette>(spPalette).NotNull();
    }

    /// <summary>
    /// Copies srcRect, or the whole image when srcRect is null, into pBuffer at the given stride.
    /// If WIC rejects the buffer as too small, the method retries with smaller requests, so the
    /// last scanline can be shorter than a full stride.
    /// </summary>
    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        using var selfHandle = AcquireSelfHandle();

        // A null srcRect gives a null reference here, so WIC receives a null rectangle and copies
        // the entire source.
        fixed (RectInt32* pSrcRect = &Unsafe.AsRef(in srcRect).DangerousGetValueOrNullReference())
        using (var tunnel = new ExceptionTunnel())
        {
            var hr = selfHandle.pWICBitmapSource->CopyPixels(
                (WICRect*)pSrcRect,
                (uint)bufferStride,
                bufferSize,
                (byte*)pBuffer);

            // Only argument and buffer-size failures get a retry with a split copy. Any other
            // failure is thrown at the end.
            if (hr == E_INVALIDARG
                || hr == WINCODEC_ERR_INSUFFICIENTBUFFER
                || hr == HRESULT_FROM_WIN32(ERROR_INSUFFICIENT_BUFFER))
            {
                var rect = srcRect ?? new RectInt32(0, 0, this.Size);
                long entireLength = (long)rect.Height * bufferStride;
                // Byte offset where the last row starts. A buffer larger than this holds every
                // full row except the last, plus part of the last row.
                long lastLineStart = (long)(rect.Height - 1) * bufferStride;

                // Example: height 1, stride 100, bufferSize 60. The copy is retried with stride 60
                // and size 60, so the single row only has to fit in the bytes actually supplied.
                if (rect.Height == 1 && bufferSize < bufferStride)
                {
                    //
                    // If it's only one scanline, don't bother subdividing the job.
                    //
                    tunnel.Clear();

                    var firstLineBuffer = pBuffer;
                    var firstLineBufferStride = checked((int)bufferSize);
                    var firstLineBufferSize = bufferSize;
                    var firstLineRect = rect;

                    CopyPixels(firstLineBuffer, firstLineBufferStride, firstLineBufferSize, firstLineRect);
                }
                else if (rect.Height > 1
                    && bufferSize < entireLength
                    && bufferSize > lastLineStart)
                {
                    //
                    // Divide the work into two: the first part is (height-1) scanlines high.
                    // The second part is just 1 scanline high. Do the larger chunk first.
                    //
                    tunnel.Clear();

                    // Exactly (height-1) full strides. For that sub-rectangle bufferSize equals
                    // its entire length, so a further buffer-size failure in the recursive call is
                    // thrown instead of being split again.
                    uint firstAreaBufferSize = checked(((uint)rect.Height - 1) * (uint)bufferStride);
                    var firstAreaBuffer = pBuffer;
                    int firstAreaBufferStride = bufferStride;
                    uint firstAreaBufferArea = firstAreaBufferSize;
                    var firstAreaRect = new RectInt32(rect.Location, rect.Width, rect.Height - 1);

                    // The upper rows are copied first, using the caller's stride unchanged; in the
                    // example that is 3 rows into 300 bytes.
                    CopyPixels(
                        firstAreaBuffer,
                        firstAreaBufferStride,
                        firstAreaBufferArea,
                        firstAreaRect);

                    // The last row starts (height-1) strides into the buffer, which is byte 300 in
                    // the example. The multiplication is done in long before converting to nint.
                    var secondAreaBuffer = (void*)((nint)pBuffer + (nint)((long)bufferStride * (rect.Height - 1)));
                    uint secondAreaBufferSize = checked(bufferSize - firstAreaBufferSize);
                    // The last row's stride is set to whatever bytes remain, 50 in the example.
                    // Because its size is then equal to its stride, a repeat failure on that row
                    // fails the single-row test and is thrown, so the recursion stops.
                    var secondAreaBufferStride = checked((int)secondAreaBufferSize);
                    uint secondAreaBufferArea = secondAreaBufferSize;
                    // A one-row rectangle at the source's last row (Bottom - 1), with the same X
                    // and width.
                    var secondAreaRect = new RectInt32(rect.X, rect.Bottom - 1, rect.Width, 1);

                    CopyPixels(
                        secondAreaBuffer,
                        secondAreaBufferStride,
                        secondAreaBufferArea,
                        secondAreaRect);
                }
                else
                {
                    // Buffers too small to hold all rows but the last, or requests that failed for
                    // another reason, are not retried.
                    tunnel.ThrowOnError(hr);
                }
            }
            else
            {
                tunnel.ThrowOnError(hr);
            }
        }
    }
    #endregion

    #region Species Handling

    /// <summary>
    /// Maps each pixel format listed by PixelFormats.InvokeAll to the closed
    /// IBitmapSource&lt;TPixel&gt; interface type for that format. It is built once and used to
    /// resolve an open IBitmapSource&lt;&gt; request.
    /// </summary>
    private static readonly FrozenDictionary<PixelFormat, Type> formatToIBitmapSourceT =
        PixelFormats.InvokeAll(new PixelFormatToIBitmapSourceTTypeFunc()).ToFrozenDictionary();

    private sealed class PixelFormatToIBitmapSourceTTypeFunc
        : IPixelFormatFunc<KeyValuePair<PixelFormat, Type>>
    {
        public KeyValuePair<PixelFormat, Type> Invoke<TPixel>()
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return new(PixelFormats.Get<TPixel>(), typeof(IBitmapSource<TPixel>));
        }
    }

    /// <summary>
    /// Returns null for native formats that have no entry in the map.
    /// </summary>
    private static Type? TryGetSpeciesInterfaceType(IWICBitmapSource* pObject)
    {
        var pixelFormat = GetPixelFormat(pObject);
        if (formatToIBitmapSourceT.TryGetValue(pixelFormat, out var t))
        {
            return t;
        }
        else
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static HRESULT GetPixelFormat(IWICBitmapSource* pObject, Guid* pPixelFormat)
        => pObject->GetPixelFormat(pPixelFormat);

    /// <summary>
    /// A struct functor passed to the shared base helpers, so they can read a pixel format through
    /// a generic constraint without allocating a delegate.
    /// </summary>
    private readonly struct GetWICBitmapSourcePixelFormatFunc
        : IGetPixelFormatFunc<IWICBitmapSource>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT Invoke(IWICBitmapSource* pObject, Guid* pPixelFormat)
            => GetPixelFormat(pObject, pPixelFormat);
    }

    /// <summary>
    /// A match means the requested interface is exactly IBitmapSource&lt;TPixel&gt; for the TPixel
    /// that the base helper selected.
    /// </summary>
    private readonly struct CheckSpeciesMatchFunc
        : WICBitmapObjectBase.ICheckSpeciesMatchFunc
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Invoke<TPixel>(Type interfaceType)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return interfaceType == typeof(IBitmapSource<TPixel>);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected static PixelFormat GetPixelFormat(IWICBitmapSource* pObject)
    {
        PixelFormat pixelFormat;

        using var tunnel = new ExceptionTunnel();
        // The GUID is written straight into the PixelFormat local, so this relies on PixelFormat
        // having the layout of a Guid.
        var hr = GetPixelFormat(pObject, (Guid*)&pixelFormat);
        tunnel.ThrowOnError(hr);

        return pixelFormat;
    }

    /// <summary>
    /// Scopes native access. Construction throws if the wrapper is disposed, and Dispose calls
    /// GC.KeepAlive so the wrapper stays reachable while the pointer is in use.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICBitmapSource self;

        /// <summary>
        /// The pointer is fetched on each access and is meant only for use inside the handle's
        /// using scope.
        /// </summary>
        public IWICBitmapSource* pWICBitmapSource
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapSource*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICBitmapSource self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(this.self);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    #endregion

    #region Species Handling - Non-generic

    /// <summary>
    /// The throwing form of TryCreateSpecies, raising InterfaceNotSupportedException when no
    /// wrapper fits interfaceType.
    /// </summary>
    internal static WICBitmapSource CreateSpecies(IWICBitmapSource* pObject, Type interfaceType)
    {
        return TryCreateSpecies(pObject, interfaceType)
            ?? throw new InterfaceNotSupportedException(interfaceType);
    }

    internal static WICBitmapSource? TryCreateSpecies(IUnknown* pUnknown, Type interfaceType)
    {
        using var spObject = default(ComPtr<IWICBitmapSource>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapSource>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? TryCreateSpecies(spObject.Get(), interfaceType) : null;
    }

    /// <summary>
    /// IBitmapSource&lt;&gt; (open or closed) goes to the generic path, plain IBitmapSource gets
    /// the untyped wrapper, and any other interface type gives null.
    /// </summary>
    internal static WICBitmapSource? TryCreateSpecies(IWICBitmapSource* pObject, Type interfaceType)
    {
        if (interfaceType.IsGenericType
            && interfaceType.GetGenericTypeDefinition() == typeof(IBitmapSource<>))
        {
            return TryCreateGenericSpecies(pObject, interfaceType);
        }
        else if (interfaceType == typeof(IBitmapSource))
        {
            return Create(pObject);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Lets the shared base helper build WICBitmapSource&lt;TPixel&gt; once it has chosen TPixel.
    /// </summary>
    private readonly struct CreateWICBitmapSourceFunc
        : WICBitmapObjectBase.ICreateGenericObjectFunc<IWICBitmapSource, WICBitmapSource>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe WICBitmapSource Invoke<TPixel>(IWICBitmapSource* pObject)
            where TPixel : unmanaged, INaturalPixelInfo => new WICBitmapSource<TPixel>(pObject);
    }

    #endregion

    #region Species Handling - Generic

    /// <summary>
    /// Only called after the caller has confirmed that interfaceType is generic, which
    /// GetGenericTypeDefinition below requires.
    /// </summary>
    private static WICBitmapSource? TryCreateGenericSpecies(IWICBitmapSource* pObject, Type interfaceType)
    {
        // An open IBitmapSource<> means "typed to whatever the native format is". It is resolved
        // through the map and passed back in as a closed type, which then takes the branch below.
        if (interfaceType == typeof(IBitmapSource<>))
        {
            var pixelFormat = GetPixelFormat(pObject);
            // An unknown native format falls through to null instead of throwing.
            if (formatToIBitmapSourceT.TryGetValue(pixelFormat) is Type t)
            {
                return TryCreateGenericSpecies(pObject, t);
            }
        }
        else if (interfaceType.GetGenericTypeDefinition() == typeof(IBitmapSource<>))
        {
            // The three default struct functors supply the pixel-format read, the match test and
            // the construction for the shared helper.
            return TryCreateGenericSpecies<
                IWICBitmapSource,
                GetWICBitmapSourcePixelFormatFunc,
                CheckSpeciesMatchFunc,
                CreateWICBitmapSourceFunc,
                WICBitmapSource>(
                pObject,
                interfaceType,
                default,
                default,
                default);
        }

        return null;
    }

    #endregion

    #region Species Proxy Handling - Non-generic

    /// <summary>
    /// Always builds the untyped proxy, without checking the pixel format.
    /// </summary>
    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICBitmapSource* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WICBitmapSourceProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spObject = default(ComPtr<IWICBitmapSource>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapSource>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, spObject.Get(), proxyOptions) : null;
    }

    internal static IObjectRefProxy CreateSpeciesProxy(IObjectRef innerRef, IWICBitmapSource* pObject, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        return TryCreateSpeciesProxy(innerRef, pObject, interfaceType, proxyOptions)
            ?? throw new InterfaceNotSupportedException(interfaceType);
    }

    internal static IObjectRefProxy? TryCreateSpeciesProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        using var spObject = default(ComPtr<IWICBitmapSource>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapSource>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? TryCreateSpeciesProxy(innerRef, spObject.Get(), interfaceType, proxyOptions) : null;
    }

    /// <summary>
    /// Uses the same dispatch as TryCreateSpecies but produces proxies around innerRef instead of
    /// wrapper objects.
    /// </summary>
    internal static IObjectRefProxy? TryCreateSpeciesProxy(IObjectRef innerRef, IWICBitmapSource* pObject, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        if (interfaceType.IsGenericType
            && interfaceType.GetGenericTypeDefinition() == typeof(IBitmapSource<>))
        {
            return TryCreateGenericSpeciesProxy(innerRef, pObject, interfaceType, proxyOptions);
        }
        else if (interfaceType == typeof(IBitmapSource))
        {
            return CreateProxy(innerRef, pObject, proxyOptions);
        }
        else
        {
            return null;
        }
    }

    private readonly struct CreateWICBitmapSourceProxyFunc
        : WICBitmapObjectBase.ICreateSpeciesProxyFunc<IWICBitmapSource>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IObjectRefProxy Invoke<TPixel>(IObjectRef innerRef, IWICBitmapSource* pObject, ObjectRefProxyOptions proxyOptions)
            where TPixel : unmanaged, INaturalPixelInfo
            => new WICBitmapSourceProxy<TPixel>(innerRef, pObject, proxyOptions);
    }

    #endregion

    #region Species Proxy Handling - Generic

    private static IObjectRefProxy? TryCreateGenericSpeciesProxy(
        IObjectRef innerRef,
        IWICBitmapSource* pObject,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        // Resolves an open IBitmapSource<> to the closed type for the native format, as the
        // non-proxy path does, and returns null for unmapped formats.
        if (interfaceType == typeof(IBitmapSource<>))
        {
            var pixelFormat = GetPixelFormat(pObject);
            if (formatToIBitmapSourceT.TryGetValue(pixelFormat) is Type t)
            {
                return TryCreateGenericSpeciesProxy(innerRef, pObject, t, proxyOptions);
            }
        }
        else if (interfaceType.GetGenericTypeDefinition() == typeof(IBitmapSource<>))
        {
            return TryCreateGenericsSpeciesProxy<
                IWICBitmapSource,
                GetWICBitmapSourcePixelFormatFunc,
                CheckSpeciesMatchFunc,
                CreateWICBitmapSourceProxyFunc>(
                innerRef,
                pObject,
                interfaceType,
                proxyOptions,
                default,
                default,
                default);
        }

        return null;
    }
    #endregion
}

[SpeciesInterfaceImpl(typeof(IBitmapSource), typeof(IBitmapSource<>))]
internal unsafe partial class WICBitmapSource<TPixel>
    : WICBitmapSource,
    IBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    #region Construction

    /// <summary>
    /// Performs no format check itself; the static factories below check the format before calling
    /// it.
    /// </summary>
    public unsafe WICBitmapSource(IWICBitmapSource* pObject)
        : base(pObject)
    {
    }

    /// <summary>
    /// Unlike the base Create, this verifies that the native format matches TPixel and throws if it
    /// doesn't.
    /// </summary>
    internal static new WICBitmapSource<TPixel> Create(IWICBitmapSource* pObject)
    {
        return TryCreateSpecies(pObject)
            ?? throw new InterfaceNotSupportedException(typeof(IBitmapSource<TPixel>));
    }

    /// <summary>
    /// Returns null both when QueryInterface fails and when the format does not match TPixel.
    /// </summary>
    internal static new WICBitmapSource<TPixel>? TryCreate(IUnknown* pUnknown)
    {
        using var spObject = default(ComPtr<IWICBitmapSource>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapSource>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? TryCreateSpecies(spObject.Get()) : null;
    }

    #endregion

    #region Species Handling

    internal static new WICBitmapSource<TPixel> CreateSpecies(IWICBitmapSource* pObject)
    {
        return TryCreateSpecies(pObject)
            ?? throw new InterfaceNotSupportedException(typeof(IBitmapSource<TPixel>));
    }

    /// <summary>
    /// Null on a format mismatch, so a typed wrapper never claims a pixel type that the native
    /// source doesn't have.
    /// </summary>
    internal static new WICBitmapSource<TPixel>? TryCreateSpecies(IWICBitmapSource* pObject)
    {
        if (!CheckSpeciesMatch(pObject))
        {
            return null;
        }

        return new(pObject);
    }

    #endregion

    #region Species Proxy Handling

    /// <summary>
    /// Unlike the base CreateProxy, this builds a typed proxy and throws when the native format
    /// doesn't match TPixel.
    /// </summary>
    internal static new IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICBitmapSource* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return TryCreateSpeciesProxy(innerRef, pObject, proxyOptions)
            ?? throw new InterfaceNotSupportedException(typeof(IBitmapSource<TPixel>));
    }

    internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spObject = default(ComPtr<IWICBitmapSource>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapSource>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? TryCreateSpeciesProxy(innerRef, spObject.Get(), proxyOptions) : null;
    }

    /// <summary>
    /// The proxy form of TryCreateSpecies, giving null on a format mismatch.
    /// </summary>
    internal static new IObjectRefProxy? TryCreateSpeciesProxy(
        IObjectRef innerRef,
        IWICBitmapSource* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        if (!CheckSpeciesMatch(pObject))
        {
            return null;
        }

        return new WICBitmapSourceProxy<TPixel>(innerRef, pObject, proxyOptions);
    }
    #endregion
}
