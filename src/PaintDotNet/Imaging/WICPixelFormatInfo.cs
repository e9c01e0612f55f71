/*
 * Exposes a WIC IWICPixelFormatInfo pointer as IPixelFormatInfo, reading bits per pixel, channel
 * count, channel masks, color context and format GUID. Every getter first takes a SelfHandle,
 * which checks that the wrapper is not disposed and keeps it reachable until the native call
 * returns. Channel masks and the color context are read once and cached in fields. The cached
 * color context is passed to DisposableUtil.Free on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICPixelFormatInfo>]
internal partial class WICPixelFormatInfo
    : WICComponentInfo
    , IPixelFormatInfo
{
    /// <summary>
    /// Stays null until the first successful ColorContext read. If the format reports no color
    /// context, this remains null and each read asks the native object again.
    /// </summary>
    private IColorContext? colorContext;
    /// <summary>
    /// Cached masks, one byte list per channel. They are plain arrays, so Dispose leaves them
    /// alone.
    /// </summary>
    private IReadOnlyList<IReadOnlyList<byte>>? channelMasks;

    public unsafe WICPixelFormatInfo(IWICPixelFormatInfo* pObject)
        : base((IWICComponentInfo*)pObject)
    {
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref colorContext, disposing);

        base.Dispose(disposing);
    }

    public unsafe int BitsPerPixel
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();

            uint result;
            selfHandle.pWICPixelFormatInfo->GetBitsPerPixel(&result).ThrowOnError();
            return (int)result;
        }
    }

    public unsafe int ChannelCount
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();

            uint result;
            selfHandle.pWICPixelFormatInfo->GetChannelCount(&result).ThrowOnError();
            return (int)result;
        }
    }

    public unsafe IReadOnlyList<IReadOnlyList<byte>> ChannelMasks
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();

            // ChannelCount takes its own handle while this one is held. This is harmless, because
            // a handle only verifies state and keeps the object alive.
            if (channelMasks is null)
            {
                var count = ChannelCount;

                // With zero channels the cache becomes a shared empty array, and no mask calls are
                // made.
                if (count == 0)
                {
                    channelMasks = Array.Empty<IReadOnlyList<byte>>();
                }
                else
                {
                    var masks = new IReadOnlyList<byte>[count];

                    for (int mi = 0; mi < masks.Length; ++mi)
                    {
                        uint cb;
                        // First call of a two-call pattern: a null buffer of size 0 asks only for
                        // the mask's byte count, returned in cb.
                        selfHandle.pWICPixelFormatInfo->GetChannelMask((uint)mi, 0, null, &cb).ThrowOnError();

                        // An empty mask needs no second call.
                        if (cb == 0)
                        {
                            masks[mi] = Array.Empty<byte>();
                        }
                        else
                        {
                            var mask = new byte[cb];

                            // Pinning the array gives the native code a stable address to write
                            // to.
                            fixed (byte* pMask = mask)
                            {
                                selfHandle.pWICPixelFormatInfo->GetChannelMask((uint)mi, cb, pMask, &cb).ThrowOnError();
                                // The second call reports the bytes actually written. If the first
                                // call reported 4 and this reports 2, the mask would be partly
                                // filled, so it throws instead.
                                if (cb != mask.Length)
                                {
                                    throw new InternalErrorException();
                                }
                            }

                            masks[mi] = mask;
                        }
                    }

                    // Assigned only after every channel succeeds, so an exception part way through
                    // leaves the cache null and the next read starts over.
                    channelMasks = masks;
                }
            }

            return channelMasks;
        }
    }

    public unsafe IColorContext? ColorContext
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();

            if (this.colorContext is null)
            {
                using ComPtr<IWICColorContext> colorContext = default;
                var hr = selfHandle.pWICPixelFormatInfo->GetColorContext(colorContext.GetAddressOf());
                // An unsupported-operation result means the format has no color context. It
                // returns null without caching; any other failure throws below.
                if (hr.Value == WINCODEC_ERR_UNSUPPORTEDOPERATION)
                {
                    return null;
                }

                hr.ThrowOnError();

                this.colorContext = ComObjectRef.CreateRef<IColorContext>(colorContext.Get());
            }

            return this.colorContext;
        }
    }

    public unsafe PixelFormat PixelFormat
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();

            Guid result;
            selfHandle.pWICPixelFormatInfo->GetFormatGUID(&result).ThrowOnError();
            // Reinterprets the GUID's bytes in place. This relies on PixelFormat having exactly
            // the size and layout of Guid.
            return Unsafe.As<Guid, PixelFormat>(ref result);
        }
    }

    /// <summary>
    /// Each getter must hold the returned handle with using for the whole native call, so the
    /// wrapper stays verified and alive.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    /// <summary>
    /// As a ref struct it cannot leave the stack or outlive the getter that created it.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly WICPixelFormatInfo self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICPixelFormatInfo self)
        {
            // Throws before any native pointer is touched if the wrapper has already been
            // disposed.
            self.VerifyNotDisposed();

            this.self = self;
        }

        public unsafe IWICPixelFormatInfo* pWICPixelFormatInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICPixelFormatInfo*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until here, so it cannot be finalized and release the
            // native object during the call.
            GC.KeepAlive(self);
        }
    }
}
