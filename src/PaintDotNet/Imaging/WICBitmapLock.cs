/*
 * Wraps a native WIC bitmap lock and reads its pixel format, size, data pointer, buffer size and
 * stride once in the constructor, so the properties return cached values. The class also decides
 * which managed type to build for a requested interface. Plain IBitmapLock gets this class, and a
 * closed IBitmapLock<TPixel> gets WICBitmapLock<TPixel>. The open IBitmapLock<> is first resolved
 * through a frozen table to the closed type for the lock's native pixel format. Proxy creation
 * takes the same route, and small structs passed as type arguments supply the format read, the
 * species check and the construction to shared base helpers.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICBitmapLock>]
internal class WICBitmapLock
    : WICBitmapObjectBase,
    IBitmapLock
{
    /// <summary>
    /// Built once per process by invoking the func for each pixel format that PixelFormats
    /// enumerates, which maps each format to its closed IBitmapLock&lt;TPixel&gt; type.
    /// </summary>
    private static readonly FrozenDictionary<PixelFormat, Type> formatToIBitmapLockT =
        PixelFormats.InvokeAll(new PixelFormatToIBitmapLockTTypeFunc()).ToFrozenDictionary();

    private sealed class PixelFormatToIBitmapLockTTypeFunc
        : IPixelFormatFunc<KeyValuePair<PixelFormat, Type>>
    {
        /// <summary>
        /// Pairs the PixelFormat of one TPixel with the interface type closed over that same
        /// TPixel.
        /// </summary>
        KeyValuePair<PixelFormat, Type> IPixelFormatFunc<KeyValuePair<PixelFormat, Type>>.Invoke<TPixel>()
            => new(PixelFormats.Get<TPixel>(), typeof(IBitmapLock<TPixel>));
    }

    /// <summary>
    /// These fields are filled in the constructor and never change, so the properties below do no
    /// native calls.
    /// </summary>
    private readonly PixelFormat pixelFormat;
    private readonly SizeInt32 size;
    private readonly uint bufferSize;
    private readonly unsafe void* buffer;
    private readonly int bufferStride;

    public unsafe WICBitmapLock(IWICBitmapLock* pObject)
        : base((IUnknown*)(PIWICBitmapLock)pObject)
    {
        // The format is read first, and a failure here throws before any other state is read.
        this.pixelFormat = GetPixelFormat(pObject);

        uint sizeX, sizeY;
        var hr = pObject->GetSize(&sizeX, &sizeY);
        hr.ThrowOnError();

        this.size = new SizeInt32(unchecked((int)sizeX), unchecked((int)sizeY));

        uint bufferSize;
        byte* pBuffer;
        // One tunnel covers both GetDataPointer and GetStride, and either failure throws before
        // the constructor completes.
        using (var tunnel = new ExceptionTunnel())
        {
            hr = pObject->GetDataPointer(&bufferSize, &pBuffer);
            tunnel.ThrowOnError(hr);

            this.bufferSize = bufferSize;
            // In WIC the data pointer is valid only while the lock is held, so Buffer must not be
            // used after the lock is released.
            this.buffer = pBuffer;

            uint stride;
            hr = pObject->GetStride(&stride);
            tunnel.ThrowOnError(hr);

            this.bufferStride = unchecked((int)stride);
            // Keeps the wrapper reachable until the native calls above have returned.
            GC.KeepAlive(this);
        }
    }

    #region APIs
    public PixelFormat PixelFormat => this.pixelFormat;
    public SizeInt32 Size => this.size;
    public unsafe void* Buffer => this.buffer;
    public int BufferStride => this.bufferStride;
    public nuint BufferSize => this.bufferSize;
    #endregion

    /// <summary>
    /// Returns null when the native format is not one of the formats in the table.
    /// </summary>
    protected static unsafe Type? TryGetSpeciesInterfaceType(IWICBitmapLock* pObject)
    {
        var pixelFormat = GetPixelFormat(pObject);
        return formatToIBitmapLockT.TryGetValue(pixelFormat, out var speciesType) ? speciesType : null;
    }

    /// <summary>
    /// Returns the raw HRESULT so that GetWICBitmapLockPixelFormatFunc can hand the result to the
    /// base helper without throwing.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe HRESULT GetPixelFormat(IWICBitmapLock* pObject, Guid* pPixelFormat)
    {
        return pObject->GetPixelFormat(pPixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected static unsafe PixelFormat GetPixelFormat(IWICBitmapLock* pObject)
    {
        using var tunnel = new ExceptionTunnel();

        // The value is left uninitialized because the native call fills it. On failure
        // ThrowOnError throws before the garbage value could be returned.
        Unsafe.SkipInit(out PixelFormat pixelFormat);

        var hr = GetPixelFormat(pObject, (Guid*)&pixelFormat);
        tunnel.ThrowOnError(hr);

        return pixelFormat;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle() => new SelfHandle(this);

    internal static unsafe WICBitmapLock Create(IWICBitmapLock* pObject) => new(pObject);

    internal static unsafe WICBitmapLock? TryCreate(IUnknown* pUnknown)
    {
        using var pObject = default(ComPtr<IWICBitmapLock>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapLock>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? Create(pObject.Get()) : null;
    }

    /// <summary>
    /// Turns a null from TryCreateSpecies into an InterfaceNotSupportedException naming the
    /// requested type.
    /// </summary>
    internal static unsafe WICBitmapLock CreateSpecies(IWICBitmapLock* pObject, Type interfaceType)
        => TryCreateSpecies(pObject, interfaceType) ?? throw new InterfaceNotSupportedException(interfaceType);

    internal static unsafe WICBitmapLock? TryCreateSpecies(IUnknown* pUnknown, Type interfaceType)
    {
        using var pObject = default(ComPtr<IWICBitmapLock>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapLock>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? TryCreateSpecies(pObject.Get(), interfaceType) : null;
    }

    /// <summary>
    /// Routing works like this: typeof(IBitmapLock&lt;&gt;) and any IBitmapLock&lt;T&gt; go to the
    /// generic path, typeof(IBitmapLock) gets a plain wrapper, and any other type yields null. The
    /// open definition also passes the IsGenericType test.
    /// </summary>
    internal static unsafe WICBitmapLock? TryCreateSpecies(IWICBitmapLock* pObject, Type interfaceType)
    {
        if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IBitmapLock<>))
        {
            return TryCreateGenericSpecies(pObject, interfaceType);
        }
        else if (interfaceType == typeof(IBitmapLock))
        {
            return Create(pObject);
        }
        else
        {
            return null;
        }
    }

    private static unsafe WICBitmapLock? TryCreateGenericSpecies(IWICBitmapLock* pObject, Type interfaceType)
    {
        // For the open definition, the lock's native format is looked up and the method calls
        // itself with the closed type. That call takes the second branch, because a closed type
        // never equals the open one.
        if (interfaceType == typeof(IBitmapLock<>))
        {
            var pixelFormat = GetPixelFormat(pObject);
            if (formatToIBitmapLockT.TryGetValue(pixelFormat, out var speciesType))
            {
                return TryCreateGenericSpecies(pObject, speciesType);
            }
        }
        else if (interfaceType.GetGenericTypeDefinition() == typeof(IBitmapLock<>))
        {
            // The base helper is parameterized by the func structs below, which read the format,
            // check that the requested TPixel matches it and construct WICBitmapLock<TPixel>.
            return TryCreateGenericSpecies<IWICBitmapLock, GetWICBitmapLockPixelFormatFunc, CheckSpeciesMatchFunc, CreateWICBitmapLockFunc, WICBitmapLock>(
                pObject,
                interfaceType);
        }

        return null;
    }

    internal static unsafe PaintDotNet.ComponentModel.IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICBitmapLock* pObject, ObjectRefProxyOptions proxyOptions)
        => new WICBitmapLockProxy(innerRef, pObject, proxyOptions);

    internal static unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = default(ComPtr<IWICBitmapLock>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapLock>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
    }

    internal static unsafe PaintDotNet.ComponentModel.IObjectRefProxy CreateSpeciesProxy(IObjectRef innerRef, IWICBitmapLock* pObject, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        => TryCreateSpeciesProxy(innerRef, pObject, interfaceType, proxyOptions) ?? throw new InterfaceNotSupportedException(interfaceType);

    internal static unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateSpeciesProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = default(ComPtr<IWICBitmapLock>);
        var hr = pUnknown->QueryInterface(__uuidof<IWICBitmapLock>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? TryCreateSpeciesProxy(innerRef, pObject.Get(), interfaceType, proxyOptions) : null;
    }

    /// <summary>
    /// Mirrors TryCreateSpecies but builds proxies around innerRef instead of direct wrappers.
    /// </summary>
    internal static unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateSpeciesProxy(IObjectRef innerRef, IWICBitmapLock* pObject, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IBitmapLock<>))
        {
            return TryCreateGenericSpeciesProxy(innerRef, pObject, interfaceType, proxyOptions);
        }
        else if (interfaceType == typeof(IBitmapLock))
        {
            return CreateProxy(innerRef, pObject, proxyOptions);
        }
        else
        {
            return null;
        }
    }

    private static unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateGenericSpeciesProxy(IObjectRef innerRef, IWICBitmapLock* pObject, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        if (interfaceType == typeof(IBitmapLock<>))
        {
            var pixelFormat = GetPixelFormat(pObject);
            if (formatToIBitmapLockT.TryGetValue(pixelFormat, out var speciesType))
            {
                return TryCreateGenericSpeciesProxy(innerRef, pObject, speciesType, proxyOptions);
            }
        }
        else if (interfaceType.GetGenericTypeDefinition() == typeof(IBitmapLock<>))
        {
            return TryCreateGenericsSpeciesProxy<IWICBitmapLock, GetWICBitmapLockPixelFormatFunc, CheckSpeciesMatchFunc, CreateWICBitmapLockProxyFunc>(
                innerRef,
                pObject,
                interfaceType,
                proxyOptions);
        }

        return null;
    }

    /// <summary>
    /// Forwards to the raw-HRESULT overload, so the base helper decides how a failure is handled.
    /// </summary>
    private readonly struct GetWICBitmapLockPixelFormatFunc
        : IGetPixelFormatFunc<IWICBitmapLock>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        unsafe HRESULT IGetPixelFormatFunc<IWICBitmapLock>.Invoke(IWICBitmapLock* pObject, Guid* pPixelFormat)
            => GetPixelFormat(pObject, pPixelFormat);
    }

    private readonly struct CheckSpeciesMatchFunc
        : ICheckSpeciesMatchFunc
    {

        /// <summary>
        /// Matches only when the requested interface is exactly IBitmapLock closed over the TPixel
        /// of the lock's format.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        bool ICheckSpeciesMatchFunc.Invoke<TPixel>(Type interfaceType)
            => interfaceType == typeof(IBitmapLock<TPixel>);
    }

    private readonly struct CreateWICBitmapLockFunc
        : ICreateGenericObjectFunc<IWICBitmapLock, WICBitmapLock>
    {
        /// <summary>
        /// Builds the typed wrapper for the TPixel chosen by the base helper.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        unsafe WICBitmapLock ICreateGenericObjectFunc<IWICBitmapLock, WICBitmapLock>.Invoke<TPixel>(IWICBitmapLock* pObject)
            => new WICBitmapLock<TPixel>(pObject);
    }

    private readonly struct CreateWICBitmapLockProxyFunc
        : ICreateSpeciesProxyFunc<IWICBitmapLock>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        unsafe IObjectRefProxy ICreateSpeciesProxyFunc<IWICBitmapLock>.Invoke<TPixel>(IObjectRef innerRef, IWICBitmapLock* pObject, ObjectRefProxyOptions proxyOptions)
            => new WICBitmapLockProxy<TPixel>(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// Like the frame encoder's handle, it checks disposal on creation and keeps the wrapper alive
    /// until it is disposed.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICBitmapLock self;

        public unsafe IWICBitmapLock* pWICBitmapLock
        {
            // Returns the pointer without adding a reference, so it is valid only while the handle
            // is in scope.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapLock*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICBitmapLock self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(this.self);
        }
    }
}
