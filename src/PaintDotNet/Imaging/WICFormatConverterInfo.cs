/*
 * Wraps native WIC format-converter metadata: it lists the pixel formats a converter supports,
 * tests a conversion, and builds initialized converters as bitmap sources. PixelFormats is read
 * once with a two-call size query and cached for the wrapper's life. CanConvert and CreateInstance
 * each create a fresh native converter per call, and CreateInstance hands it to
 * WICFormatConverter.Initialize and throws on failure. The static factories and explicit interface
 * members follow the same pattern as the other wrappers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using WinRT;
using static TerraFX.Interop.Windows.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICFormatConverterInfo>]
internal class WICFormatConverterInfo
    : WICComponentInfo
    , IFormatConverterInfo
{
    /// <summary>
    /// Cached format list, filled on the first read of PixelFormats; when the converter reports
    /// none it holds an empty list, not null.
    /// </summary>
    private IReadOnlyList<PixelFormat>? pixelFormats;

    public unsafe WICFormatConverterInfo(IWICFormatConverterInfo* pObject)
        : base((IWICComponentInfo*)(PIWICFormatConverterInfo)pObject)
    {
    }

    public unsafe IReadOnlyList<PixelFormat> PixelFormats
    {
        get
        {
            using var windowsObject = AcquireSelfHandle();

            if (this.pixelFormats is null)
            {
                uint length;
                // The first call passes a zero count and a null buffer only to learn how many
                // formats exist.
                windowsObject.pWICFormatConverterInfo->GetPixelFormats(0, null, &length).ThrowOnError();

                if (length == 0)
                {
                    // Zero formats skip the second call entirely, since no buffer is allocated for
                    // it.
                    this.pixelFormats = [];
                }
                else
                {
                    // Example: a reported length of 5 allocates five PixelFormat values, pins them
                    // and passes them as Guids, so PixelFormat must share a Guid's layout.
                    var result = new PixelFormat[length];

                    fixed (PixelFormat* pResult = result)
                    {
                        uint actualLength;
                        windowsObject.pWICFormatConverterInfo->GetPixelFormats(length, (Guid*)pResult, &actualLength).ThrowOnError();

                        // If the second call fills a different count than the first reported,
                        // InternalErrorException is thrown and nothing is cached.
                        if (length != actualLength)
                        {
                            throw new InternalErrorException();
                        }
                    }

                    this.pixelFormats = result;
                }
            }

            return this.pixelFormats;
        }
    }

    public unsafe bool CanConvert(in PixelFormat srcPixelFormat, in PixelFormat dstPixelFormat)
    {
        using var windowsObject = AcquireSelfHandle();

        using ComPtr<IWICFormatConverter> spFormatConverter = default;
        // A new converter is made for every call and released when the method returns; nothing
        // from it is cached.
        windowsObject.pWICFormatConverterInfo->CreateInstance(spFormatConverter.GetAddressOf()).ThrowOnError();
        BOOL result;

        fixed (PixelFormat* pSrcPixelFormat = &srcPixelFormat)
        fixed (PixelFormat* pDstPixelFormat = &dstPixelFormat)
        {
            // Both in arguments are pinned together so their addresses stay valid for the native
            // call, which writes its answer into the BOOL.
            spFormatConverter.Get()->CanConvert((Guid*)pSrcPixelFormat, (Guid*)pDstPixelFormat, &result).ThrowOnError();
        }

        return (bool)result;
    }

    public unsafe IBitmapSource CreateInstance(
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
    {
        using var windowsObject = AcquireSelfHandle();

        using ComPtr<IWICFormatConverter> spFormatConverter = default;
        windowsObject.pWICFormatConverterInfo->CreateInstance(spFormatConverter.GetAddressOf()).ThrowOnError();

        // Initialize returns an HRESULT, so ThrowOnError turns a failed setup into an exception
        // before any wrapper is built.
        WICFormatConverter.Initialize(
            spFormatConverter,
            source,
            in dstFormat,
            dither,
            palette,
            alphaThresholdPercent,
            paletteTranslate).ThrowOnError();

        // CreateRef wraps the initialized converter as an IBitmapSource; the local ComPtr drops
        // its own reference on return.
        return ComObjectRef.CreateRef<IBitmapSource>(spFormatConverter).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe WICFormatConverterInfo Create(IWICFormatConverterInfo* pObject)
    {
        return new WICFormatConverterInfo(pObject);
    }

    internal static unsafe WICFormatConverterInfo? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICFormatConverterInfo> object_ = default;

        return pUnknown->QueryInterface(__uuidof<IWICFormatConverterInfo>(), (void**)object_.GetAddressOf()).SUCCEEDED
            ? Create(object_)
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICFormatConverterInfo* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.WICFormatConverterInfoProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICFormatConverterInfo> object_ = default;

        return pUnknown->QueryInterface(__uuidof<IWICFormatConverterInfo>(), (void**)object_.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, object_, proxyOptions)
            : null;
    }

    bool IFormatConverterInfo.CanConvert(in PixelFormat srcPixelFormat, in PixelFormat dstPixelFormat)
    {
        // Explicit interface members forward to the public methods, passing in arguments on by
        // reference.
        return CanConvert(in srcPixelFormat, in dstPixelFormat);
    }

    IBitmapSource IFormatConverterInfo.CreateInstance(
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
    {
        return CreateInstance(source, in dstFormat, dither, palette, alphaThresholdPercent, paletteTranslate);
    }

    // This is in a separate "readonly ref" struct to avoid a restriction that C# has
    // with using C# 13's "extended lifetime" semantics with "allow unsafe blocks" turned on,
    // i.e. "System.NotSupportedException: UnsafeBlock cannot be used with iterators or async methods"
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICFormatConverterInfo self;

        public unsafe IWICFormatConverterInfo* pWICFormatConverterInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICFormatConverterInfo*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(
            WICFormatConverterInfo self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the using scope that read the native pointer ends.
            GC.KeepAlive(self);
        }
    }
}
