/*
 * Exposes a native WIC pixel format description as managed properties: the format identifier, bits
 * per pixel, channel count, per-channel bit masks, color context, numeric representation and
 * transparency support. Every accessor first takes a SelfHandle, which rejects a disposed object
 * and keeps this wrapper reachable until the native call has returned. A failing HRESULT is thrown
 * as an exception. Channel masks and the color context are fetched on first read and cached in
 * fields, and the color context is freed on Dispose. Static factories wrap a typed pointer, query
 * an IUnknown for the interface, or build a proxy around another object reference.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<IWICPixelFormatInfo2>]
internal unsafe class WICPixelFormatInfo2
    : WICComponentInfo,
    IPixelFormatInfo
{
    /// <summary>
    /// Filled on the first successful ColorContext read. It stays null while the format reports no
    /// color context, so each such read asks the native object again.
    /// </summary>
    private IColorContext? colorContext;
    /// <summary>
    /// Filled on the first ChannelMasks read with one byte array per channel. Dispose does not
    /// clear it.
    /// </summary>
    private IReadOnlyList<IReadOnlyList<byte>>? channelMasks;

    public WICPixelFormatInfo2(IWICPixelFormatInfo2* pObject)
        : base((IWICComponentInfo*)pObject)
    {
    }

    protected override void Dispose(bool disposing)
    {
        // Runs before the base class disposes, so the cached color context is handed to
        // DisposableUtil.Free while this object's native pointer is still held.
        DisposableUtil.Free(ref this.colorContext, disposing);

        base.Dispose(disposing);
    }

    public PixelFormat PixelFormat
    {
        get
        {
            using var h = AcquireSelfHandle();
            var value = default(Guid);
            h.pWICPixelFormatInfo2->GetFormatGUID(&value).ThrowOnError();
            // Reinterprets the GUID bit for bit with no lookup. Unsafe.BitCast requires
            // PixelFormat to be the same size as Guid.
            return Unsafe.BitCast<Guid, PixelFormat>(value);
        }
    }

    public int BitsPerPixel
    {
        get
        {
            using var h = AcquireSelfHandle();
            var value = default(uint);
            h.pWICPixelFormatInfo2->GetBitsPerPixel(&value).ThrowOnError();
            return (int)value;
        }
    }

    public int ChannelCount
    {
        get
        {
            using var h = AcquireSelfHandle();
            var value = default(uint);
            h.pWICPixelFormatInfo2->GetChannelCount(&value).ThrowOnError();
            return (int)value;
        }
    }

    public IReadOnlyList<IReadOnlyList<byte>> ChannelMasks
    {
        get
        {
            // Held across the whole lazy fill, so the object cannot be disposed or collected
            // partway through the per-channel native calls.
            using var h = AcquireSelfHandle();

            if (this.channelMasks is null)
            {
                // Reads the property, which takes its own nested SelfHandle and makes its own
                // native call.
                int count = this.ChannelCount;

                if (count == 0)
                {
                    // A format with zero channels caches an empty list, so later reads skip the
                    // native calls.
                    this.channelMasks = [];
                }
                else
                {
                    var channelMasks = new IReadOnlyList<byte>[count];

                    for (int i = 0; i < channelMasks.Length; ++i)
                    {
                        var maskSizeBytes = default(uint);
                        // A zero buffer size with a null buffer only asks for the mask length. For
                        // example, if it reports 4, a 4-byte array is allocated and then filled by
                        // the second call.
                        h.pWICPixelFormatInfo2->GetChannelMask((uint)i, 0, null, &maskSizeBytes).ThrowOnError();

                        if (maskSizeBytes == 0)
                        {
                            channelMasks[i] = [];
                        }
                        else
                        {
                            var mask = new byte[maskSizeBytes];
                            // Pins the array so the native side can write straight into it.
                            fixed (byte* pMask = mask)
                            {
                                var cbActual = default(uint);
                                h.pWICPixelFormatInfo2->GetChannelMask((uint)i, maskSizeBytes, pMask, &cbActual).ThrowOnError();
                                // The second call must report exactly the length the first call
                                // returned. Any difference is treated as an internal error rather
                                // than keeping a truncated or partly filled mask.
                                if (maskSizeBytes != cbActual)
                                {
                                    throw new InternalErrorException();
                                }
                            }

                            channelMasks[i] = mask;
                        }
                    }

                    // Published only after every channel has succeeded. If an exception is thrown
                    // midway, the field stays null and the next read starts over.
                    this.channelMasks = channelMasks;
                }
            }

            return this.channelMasks;
        }
    }

    public IColorContext? ColorContext
    {
        get
        {
            using var disposeInhibitor = AcquireSelfHandle();

            if (this.colorContext is null)
            {
                using var pColorContext = default(ComPtr<IWICColorContext>);
                var hr = disposeInhibitor.pWICPixelFormatInfo2->GetColorContext(pColorContext.GetAddressOf());

                // This code means the format has no color context. It yields null without caching,
                // and every other failing HRESULT throws below.
                if (hr == WINCODEC_ERR.WINCODEC_ERR_UNSUPPORTEDOPERATION)
                {
                    return null;
                }

                hr.ThrowOnError();
                // Wraps the returned pointer in a managed IColorContext and caches it for later
                // reads and for Dispose.
                this.colorContext = ComObjectRef.CreateRef<IColorContext>(pColorContext.Get());
            }

            return this.colorContext;
        }
    }

    public PixelFormatNumericRepresentation NumericRepresentation
    {
        get
        {
            using var h = AcquireSelfHandle();
            var value = default(WICPixelFormatNumericRepresentation);
            h.pWICPixelFormatInfo2->GetNumericRepresentation(&value).ThrowOnError();
            // Converted by numeric value, with no mapping table between the native and managed
            // enums.
            return (PixelFormatNumericRepresentation)value;
        }
    }

    public bool SupportsTransparency
    {
        get
        {
            using var h = AcquireSelfHandle();
            var value = default(BOOL);
            h.pWICPixelFormatInfo2->SupportsTransparency(&value).ThrowOnError();
            return value;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static WICPixelFormatInfo2 Create(IWICPixelFormatInfo2* pObject) => new(pObject);

    internal static WICPixelFormatInfo2? TryCreate(IUnknown* pUnknown)
    {
        using var pObject = default(ComPtr<IWICPixelFormatInfo2>);
        // If QueryInterface fails, for example because the object lacks this interface, the result
        // is null instead of an exception.
        return pUnknown->QueryInterface(Windows.__uuidof<IWICPixelFormatInfo2>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICPixelFormatInfo2* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.WICPixelFormatInfo2Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = default(ComPtr<IWICPixelFormatInfo2>);
        return pUnknown->QueryInterface(Windows.__uuidof<IWICPixelFormatInfo2>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Scoped access to the native pointer. Create it with using, and use the pointer only inside
    /// that scope.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICPixelFormatInfo2 self;

        /// <summary>
        /// Returned without AddRef, so it stays valid only while the owning wrapper is alive and
        /// not disposed.
        /// </summary>
        public IWICPixelFormatInfo2* pWICPixelFormatInfo2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICPixelFormatInfo2*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICPixelFormatInfo2 self)
        {
            // Throws before any native call if the wrapper is already disposed.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the using scope ends, so it cannot be finalized
            // and release the native object while its raw pointer is still in use.
            GC.KeepAlive(this.self);
        }
    }
}
