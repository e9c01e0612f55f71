/*
 * Wraps a native IWICBitmap on top of WICBitmapSource, adding settable resolution, region locking
 * and palette assignment. Each instance method takes a SelfHandle, which checks for disposal and
 * keeps the wrapper reachable while it uses the raw native pointer. The factory methods decide
 * which managed type stands for a native bitmap: a request for IBitmap gives a plain WICBitmap,
 * while a request for IBitmap<> is resolved by pixel format to a typed WICBitmap<TPixel>. The
 * proxy factories follow the same decision but build WICBitmapProxy objects around an existing
 * inner reference. Small struct function objects pass the pixel-format read, the species match
 * test and the construction step to the shared WICBitmapObjectBase routines.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using static PaintDotNet.Imaging.WIC;
using static PaintDotNet.Interop.HRESULTExtensions;
using static TerraFX.Interop.Windows.WINCODEC_ERR;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICBitmap>]
internal unsafe partial class WICBitmap
    : WICBitmapSource,
      IBitmap
{
    /// <summary>
    /// Built once by running PixelFormatToIBitmapTTypeFunc over PixelFormats; a pixel format with
    /// no entry here cannot be given a typed species.
    /// </summary>
    private static readonly FrozenDictionary<PixelFormat, Type> formatToIBitmapT = PixelFormats.InvokeAll(new PixelFormatToIBitmapTTypeFunc()).ToFrozenDictionary();

    private sealed partial class PixelFormatToIBitmapTTypeFunc
        : IPixelFormatFunc<KeyValuePair<PixelFormat, Type>>
    {
    }

    /// <summary>
    /// The same native object is handed to the base as its IWICBitmapSource view.
    /// </summary>
    public WICBitmap(IWICBitmap* pObject)
        : base((IWICBitmapSource*)(PIWICBitmap)pObject)
    {
    }

    public new Vector2Double Resolution
    {
        get => base.Resolution;
        // Passes x and y as the horizontal and vertical resolution to the native SetResolution.
        set
        {
            using SelfHandle pObject = AcquireSelfHandle();
            using var exceptionTunnel = new ExceptionTunnel();
            HRESULT hr = pObject.pWICBitmap->SetResolution(value.x, value.y);
            exceptionTunnel.ThrowOnError(hr);
        }
    }

    public IBitmapLock Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        using SelfHandle pObject = AcquireSelfHandle();

        using ComPtr<IWICBitmapLock> spBitmapLock = default;

        using var exceptionTunnel = new ExceptionTunnel();
        // The rectangle is reinterpreted in place, so RectInt32 must keep the same four-int layout
        // as WICRect.
        HRESULT hr = pObject.pWICBitmap->Lock(
            (WICRect*)&rect,
            (uint)lockOptions,
            spBitmapLock.GetAddressOf());
        exceptionTunnel.ThrowOnError(hr);

        // The returned reference wraps the lock; the local ComPtr drops only its own reference at
        // scope exit.
        return ComObjectRef.CreateRef<IBitmapLock>(spBitmapLock).NotNull();
    }

    public void SetPalette(IPalette palette)
    {
        using SelfHandle pThis = AcquireSelfHandle();

        using ComPtr<IWICPalette> spInnerPalette = default;

        // Throws before the native call if the palette is not backed by an IWICPalette.
        HRESULT hr = ComObject.GetIUnknown(palette, &spInnerPalette);
        hr.ThrowOnError();

        using var exceptionTunnel = new ExceptionTunnel();
        hr = pThis.pWICBitmap->SetPalette(spInnerPalette);
        exceptionTunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// Returns the typed IBitmap&lt;T&gt; interface that matches the bitmap's pixel format, or null
    /// when the format is not in the map.
    /// </summary>
    private static Type? TryGetSpeciesInterfaceType(IWICBitmap* pObject)
    {
        PixelFormat pixelFormat = GetPixelFormat(pObject);
        if (!formatToIBitmapT.TryGetValue(pixelFormat, out Type? interfaceType))
        {
            return null;
        }

        return interfaceType;
    }

    #region Object factory methods
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static HRESULT GetPixelFormat(IWICBitmap* pObject, Guid* pPixelFormat)
    {
        return pObject->GetPixelFormat(pPixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected static PixelFormat GetPixelFormat(IWICBitmap* pObject)
    {
        PixelFormat pixelFormat;
        using var exceptionTunnel = new ExceptionTunnel();
        // WIC writes the format GUID straight into the PixelFormat local through the reinterpreted
        // pointer.
        HRESULT hr = GetPixelFormat(pObject, (Guid*)&pixelFormat);
        exceptionTunnel.ThrowOnError(hr);
        return pixelFormat;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static WICBitmap Create(IWICBitmap* pObject)
    {
        return new WICBitmap(pObject);
    }

    internal static WICBitmap? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICBitmap> spInner = default;

        // Returns null instead of throwing when the object does not support IWICBitmap.
        return pUnknown->QueryInterface(__uuidof<IWICBitmap>(), (void**)spInner.GetAddressOf()).SUCCEEDED
            ? Create(spInner)
            : null;
    }

    internal static WICBitmap CreateSpecies(IWICBitmap* pObject, Type interfaceType)
    {
        return TryCreateSpecies(pObject, interfaceType)
            ?? throw new InterfaceNotSupportedException(interfaceType);
    }

    internal static WICBitmap? TryCreateSpecies(IUnknown* pUnknown, Type interfaceType)
    {
        using ComPtr<IWICBitmap> spInner = default;

        return pUnknown->QueryInterface(__uuidof<IWICBitmap>(), (void**)spInner.GetAddressOf()).SUCCEEDED
            ? TryCreateSpecies(spInner, interfaceType)
            : null;
    }

    /// <summary>
    /// typeof(IBitmap&lt;&gt;) itself counts as generic here, so both the open form and closed
    /// forms such as IBitmap&lt;T&gt; take the generic path; typeof(IBitmap) gives a plain
    /// WICBitmap and any other type gives null.
    /// </summary>
    internal static WICBitmap? TryCreateSpecies(IWICBitmap* pObject, Type interfaceType)
    {
        if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IBitmap<>))
        {
            return TryCreateGenericSpecies(pObject, interfaceType);
        }
        else if (interfaceType == typeof(IBitmap))
        {
            return Create(pObject);
        }

        return null;
    }

    private static WICBitmap? TryCreateGenericSpecies(IWICBitmap* pObject, Type interfaceType)
    {
        // The open IBitmap<> means "whatever the pixel format implies": the format is read, mapped
        // to a closed IBitmap<T>, and the method is called again with that type; an unmapped
        // format falls through to null.
        if (interfaceType == typeof(IBitmap<>))
        {
            PixelFormat pixelFormat = GetPixelFormat(pObject);
            if (formatToIBitmapT.TryGetValue(pixelFormat) is Type pixelFormatInterfaceType)
            {
                return TryCreateGenericSpecies(pObject, pixelFormatInterfaceType);
            }
        }
        else if (interfaceType.GetGenericTypeDefinition() == typeof(IBitmap<>))
        {
            GetWICBitmapPixelFormatFunc getPixelFormatFunc = default;
            CheckSpeciesMatchFunc checkSpeciesMatchFunc = default;
            CreateWICBitmapFunc createFunc = default;

            // The three functions are passed as struct type arguments, so the shared routine calls
            // them without delegates.
            WICBitmap? result = WICBitmapObjectBase.TryCreateGenericSpecies<IWICBitmap, GetWICBitmapPixelFormatFunc, CheckSpeciesMatchFunc, CreateWICBitmapFunc, WICBitmap>(
                pObject,
                interfaceType,
                in getPixelFormatFunc,
                in checkSpeciesMatchFunc,
                in createFunc);

            return result;
        }

        return null;
    }

    /// <summary>
    /// Always builds the non-generic proxy around the inner reference and native pointer.
    /// </summary>
    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICBitmap* pObject, ObjectRefProxyOptions proxyOptions)
    {
        var result = new Proxies.WICBitmapProxy(innerRef, pObject, proxyOptions);
        return result;
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICBitmap> spInner = default;

        return pUnknown->QueryInterface(__uuidof<IWICBitmap>(), (void**)spInner.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spInner, proxyOptions)
            : null;
    }

    internal static IObjectRefProxy CreateSpeciesProxy(IObjectRef innerRef, IWICBitmap* pObject, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        return TryCreateSpeciesProxy(innerRef, pObject, interfaceType, proxyOptions)
            ?? throw new InterfaceNotSupportedException(interfaceType);
    }

    internal static IObjectRefProxy? TryCreateSpeciesProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICBitmap> spInner = default;

        return pUnknown->QueryInterface(__uuidof<IWICBitmap>(), (void**)spInner.GetAddressOf()).SUCCEEDED
            ? TryCreateSpeciesProxy(innerRef, spInner, interfaceType, proxyOptions)
            : null;
    }

    /// <summary>
    /// Same dispatch as TryCreateSpecies, but the result is a proxy around innerRef rather than a
    /// direct wrapper.
    /// </summary>
    internal static IObjectRefProxy? TryCreateSpeciesProxy(IObjectRef innerRef, IWICBitmap* pObject, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IBitmap<>))
        {
            return TryCreateGenericSpeciesProxy(innerRef, pObject, interfaceType, proxyOptions);
        }
        else if (interfaceType == typeof(IBitmap))
        {
            return CreateProxy(innerRef, pObject, proxyOptions);
        }

        return null;
    }

    private static IObjectRefProxy? TryCreateGenericSpeciesProxy(IObjectRef innerRef, IWICBitmap* pObject, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        // As with TryCreateGenericSpecies, the open type is resolved through the pixel format and
        // the method is called again with the closed type.
        if (interfaceType == typeof(IBitmap<>))
        {
            PixelFormat pixelFormat = GetPixelFormat(pObject);
            if (formatToIBitmapT.TryGetValue(pixelFormat) is Type pixelFormatInterfaceType)
            {
                return TryCreateGenericSpeciesProxy(innerRef, pObject, pixelFormatInterfaceType, proxyOptions);
            }
        }
        else if (interfaceType.GetGenericTypeDefinition() == typeof(IBitmap<>))
        {
            GetWICBitmapPixelFormatFunc getPixelFormatFunc = default;
            CheckSpeciesMatchFunc checkSpeciesMatchFunc = default;
            CreateWICBitmapProxyFunc createProxyFunc = default;

            IObjectRefProxy? result = WICBitmapObjectBase.TryCreateGenericsSpeciesProxy<IWICBitmap, GetWICBitmapPixelFormatFunc, CheckSpeciesMatchFunc, CreateWICBitmapProxyFunc>(
                innerRef,
                pObject,
                interfaceType,
                proxyOptions,
                in getPixelFormatFunc,
                in checkSpeciesMatchFunc,
                in createProxyFunc);

            return result;
        }

        return null;
    }

    private readonly struct GetWICBitmapPixelFormatFunc
        : WICBitmapObjectBase.IGetPixelFormatFunc<IWICBitmap>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT Invoke(IWICBitmap* pObject, Guid* pPixelFormat)
        {
            return GetPixelFormat(pObject, pPixelFormat);
        }
    }

    private readonly struct CheckSpeciesMatchFunc
        : WICBitmapObjectBase.ICheckSpeciesMatchFunc
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Invoke<TPixel>(Type interfaceType)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // True only for an exact match with IBitmap<TPixel>; any other closed IBitmap<T> is
            // rejected.
            return interfaceType == typeof(IBitmap<TPixel>);
        }
    }

    private readonly struct CreateWICBitmapFunc
        : WICBitmapObjectBase.ICreateGenericObjectFunc<IWICBitmap, WICBitmap>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public WICBitmap Invoke<TPixel>(IWICBitmap* pObject)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Called with the TPixel that the shared routine picked, so the typed wrapper matches
            // the requested species.
            return new WICBitmap<TPixel>(pObject);
        }
    }

    private readonly struct CreateWICBitmapProxyFunc
        : WICBitmapObjectBase.ICreateSpeciesProxyFunc<IWICBitmap>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRefProxy Invoke<TPixel>(IObjectRef innerRef, IWICBitmap* pObject, ObjectRefProxyOptions proxyOptions)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return new Proxies.WICBitmapProxy<TPixel>(innerRef, pObject, proxyOptions);
        }
    }
    #endregion

    #region Interop helpers
    /// <summary>
    /// Being a ref struct, the handle cannot leave the stack, so the raw pointer it exposes cannot
    /// outlive the call that acquired it.
    /// </summary>
    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly WICBitmap self;

        public IWICBitmap* pWICBitmap
        {
            // No AddRef is taken, so the pointer is valid only while self is alive and not
            // disposed.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmap*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICBitmap self)
        {
            // Checked before any pointer is read, so a disposed wrapper throws instead of using a
            // released object.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps self reachable until the handle is disposed, so the GC cannot collect the
            // wrapper while its raw pointer is still in use.
            GC.KeepAlive(self);
        }
    }
    #endregion
    /// <summary>
    /// Explicit IBitmapSource implementation that forwards to the CopyPixels overload taking a
    /// nullable source rectangle.
    /// </summary>
    void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
}
