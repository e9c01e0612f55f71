/*
 * Wraps a native WIC IWICImagingFactory2 pointer behind the IImagingFactory interface, so each
 * call builds a native imaging object and hands it back as a managed wrapper. Nearly every method
 * follows one path: AcquireSelfHandle checks the wrapper is not disposed and lends out the raw
 * factory pointer, ComObject.GetIUnknown pulls native pointers out of managed arguments, the
 * factory call and often an Initialize call run with each HRESULT checked, and
 * ComObjectRef.CreateRef wraps the result. Every local ComPtr is released when its method exits,
 * on success or on throw. Optional GUID arguments become pointers that are null when no value is
 * given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICImagingFactory2>]
internal partial class WICImagingFactory2
    : ComObjectRef, IImagingFactory
{
    public unsafe WICImagingFactory2(IWICImagingFactory2* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// Reports the bitmap's approximate pixel storage to its wrapper as memory pressure, in bytes.
    /// Returns false and does nothing when the pressure cannot be computed.
    /// </summary>
    private bool TryAddMemoryPressure(IBitmap bitmap)
    {
        // Only ComObjectRef wrappers can be given memory pressure, so other IBitmap
        // implementations give up here.
        if (bitmap is not ComObjectRef objRef)
        {
            return false;
        }

        // Pixel formats with no known bit depth cannot be sized, so no pressure is added for them.
        if (!bitmap.PixelFormat.TryGetBitsPerPixel(out int bpp))
        {
            return false;
        }

        SizeInt32 size = bitmap.Size;
        // Byte count rounded up from bits, computed in long so large bitmaps do not overflow int.
        // For example, 100x100 at 32 bpp gives (320000 + 7) / 8 = 40000, and 3x1 at 1 bpp gives (3
        // + 7) / 8 = 1.
        long pressure = ((long)size.Width * size.Height * bpp + 7) / 8;
        objRef.AddMemoryPressure(pressure);
        return true;
    }

    /// <summary>
    /// Copies the entries of an existing palette into a new WIC palette, so the returned palette is
    /// separate from the one passed in.
    /// </summary>
    public unsafe IPalette ClonePalette(IPalette palette)
    {
        using SelfHandle self = AcquireSelfHandle();
        // Declared without using because its address is passed out below, and C# does not allow
        // taking the address of a using-declared local; the finally block releases it instead.
        ComPtr<IWICPalette> spOldPalette = default;
        try
        {
            ComObject.GetIUnknown<IWICPalette>(palette, &spOldPalette).ThrowOnError();

            using ComPtr<IWICPalette> spNewPalette = default;
            self.pWICImagingFactory2->CreatePalette(spNewPalette.GetAddressOf()).ThrowOnError();
            // InitializeFromPalette copies from the source palette; it must run on a freshly
            // created palette before the result is wrapped.
            spNewPalette.Get()->InitializeFromPalette(spOldPalette).ThrowOnError();
            return ComObjectRef.CreateRef<IPalette>(spNewPalette).NotNull();
        }
        finally
        {
            spOldPalette.Dispose();
        }
    }

    /// <summary>
    /// Forwards to the overload without options, so the allocation options do not reach the native
    /// call.
    /// </summary>
    public IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options)
    {
        return CreateBitmap(width, height, in pixelFormat);
    }

    /// <summary>
    /// Builds a WIC bitmap over caller-supplied pixel memory; the buffer, its stride and size must
    /// describe width by height pixels of pixelFormat.
    /// </summary>
    public unsafe IBitmap CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        nuint bufferSize)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICBitmap> spBitmap = default;
        // The in parameter may refer to movable memory, so it is pinned; the pointer is
        // reinterpreted as a GUID, which relies on PixelFormat having a GUID's layout.
        fixed (PixelFormat* pPixelFormat = &pixelFormat)
        {
            // width, height and stride are cast to uint unchecked, so negative values become very
            // large; only bufferSize is checked and throws OverflowException above uint.MaxValue.
            self.pWICImagingFactory2->CreateBitmapFromMemory(
                (uint)width,
                (uint)height,
                (Guid*)pPixelFormat,
                (uint)bufferStride,
                checked((uint)bufferSize),
                (byte*)pBuffer,
                spBitmap.GetAddressOf()).ThrowOnError();
        }
        return ComObjectRef.CreateRef<IBitmap>(spBitmap).NotNull();
    }

    /// <summary>
    /// Forwards to the overload without options, passing the buffer arguments through unchanged.
    /// </summary>
    public unsafe IBitmap CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        nuint bufferSize,
        BitmapAllocationOptions options)
    {
        return CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize);
    }

    /// <summary>
    /// Returns a source that exposes only the rect region of source; no pixels are copied here.
    /// </summary>
    public unsafe IBitmapSource CreateBitmapClipper(IBitmapSource source, RectInt32 rect)
    {
        using SelfHandle self = AcquireSelfHandle();

        // Kept outside a using because its address is taken; released in the finally block.
        ComPtr<IWICBitmapSource> spOldBitmapSource = default;
        try
        {
            ComObject.GetIUnknown<IWICBitmapSource>(source, &spOldBitmapSource).ThrowOnError();

            using ComPtr<IWICBitmapClipper> spClipper = default;
            self.pWICImagingFactory2->CreateBitmapClipper(spClipper.GetAddressOf()).ThrowOnError();
            // rect is a by-value parameter, so its address is stable without pinning; it is
            // reinterpreted as a WICRect, so RectInt32's field layout must match.
            spClipper.Get()->Initialize(spOldBitmapSource, (WICRect*)&rect).ThrowOnError();
            return ComObjectRef.CreateRef<IBitmapSource>(spClipper).NotNull();
        }
        finally
        {
            spOldBitmapSource.Dispose();
        }
    }

    /// <summary>
    /// Returns a source that presents source flipped or rotated as described by options.
    /// </summary>
    public unsafe IBitmapSource CreateBitmapFlipRotator(IBitmapSource source, BitmapTransformOptions options)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IWICBitmapSource> spOldBitmapSource = default;
        try
        {
            ComObject.GetIUnknown<IWICBitmapSource>(source, &spOldBitmapSource).ThrowOnError();

            using ComPtr<IWICBitmapFlipRotator> spFlipRotator = default;
            self.pWICImagingFactory2->CreateBitmapFlipRotator(spFlipRotator.GetAddressOf()).ThrowOnError();
            // The managed options value is cast straight to the native enum, so both must share
            // the same numeric values.
            spFlipRotator.Get()->Initialize(spOldBitmapSource, (WICBitmapTransformOptions)options).ThrowOnError();
            return ComObjectRef.CreateRef<IBitmapSource>(spFlipRotator).NotNull();
        }
        finally
        {
            spOldBitmapSource.Dispose();
        }
    }

    /// <summary>
    /// Copies a GDI bitmap, with an optional palette handle, into a new WIC bitmap; option says how
    /// the alpha channel is treated.
    /// </summary>
    public unsafe IBitmap CreateBitmapFromHBitmap(nint hBitmap, nint hPalette, BitmapAlphaChannelOption option)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICBitmap> spBitmap = default;
        self.pWICImagingFactory2->CreateBitmapFromHBITMAP((HBITMAP)hBitmap, (HPALETTE)hPalette, (WICBitmapAlphaChannelOption)option, spBitmap.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IBitmap>(spBitmap).NotNull();
    }

    /// <summary>
    /// Creates a WIC bitmap from an icon handle.
    /// </summary>
    public unsafe IBitmap CreateBitmapFromHIcon(nint hIcon)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICBitmap> spBitmap = default;
        self.pWICImagingFactory2->CreateBitmapFromHICON((HICON)hIcon, spBitmap.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IBitmap>(spBitmap).NotNull();
    }

    /// <summary>
    /// Returns a source that resamples source to dstWidth by dstHeight using the given
    /// interpolation mode.
    /// </summary>
    public unsafe IBitmapSource CreateBitmapScaler(IBitmapSource source, int dstWidth, int dstHeight, BitmapInterpolationMode mode)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IWICBitmapSource> spOldBitmapSource = default;
        try
        {
            ComObject.GetIUnknown<IWICBitmapSource>(source, &spOldBitmapSource).ThrowOnError();

            using ComPtr<IWICBitmapScaler> spScaler = default;
            self.pWICImagingFactory2->CreateBitmapScaler(spScaler.GetAddressOf()).ThrowOnError();
            // The target size is cast to uint unchecked, so negative sizes turn into very large
            // values.
            spScaler.Get()->Initialize(spOldBitmapSource, (uint)dstWidth, (uint)dstHeight, (WICBitmapInterpolationMode)mode).ThrowOnError();
            return ComObjectRef.CreateRef<IBitmapSource>(spScaler).NotNull();
        }
        finally
        {
            spOldBitmapSource.Dispose();
        }
    }

    /// <summary>
    /// The returned color context is created but not initialized from any profile.
    /// </summary>
    public unsafe IColorContext CreateColorContext()
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICColorContext> spColorContext = default;
        self.pWICImagingFactory2->CreateColorContext(spColorContext.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IColorContext>(spColorContext).NotNull();
    }

    /// <summary>
    /// The trace event scope is declared first so it is disposed last and covers the whole call.
    /// </summary>
    public unsafe IColorContext CreateColorContext(ExifColorSpace exifColorSpace)
    {
        using BeginEventScope ges = Systrace.BeginEvent("WICImagingFactory2::CreateColorContext(ExifColorSpace)");
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICColorContext> spColorContext = default;
        self.pWICImagingFactory2->CreateColorContext(spColorContext.GetAddressOf()).ThrowOnError();
        // Loads the color space identified by the EXIF value into the new context.
        spColorContext.Get()->InitializeFromExifColorSpace((uint)exifColorSpace).ThrowOnError();
        return ComObjectRef.CreateRef<IColorContext>(spColorContext).NotNull();
    }

    /// <summary>
    /// Creates a color context whose profile is read from the given bytes.
    /// </summary>
    public unsafe IColorContext CreateColorContext(ReadOnlySpan<byte> profileBytes)
    {
        using BeginEventScope ges = Systrace.BeginEvent("WICImagingFactory2::CreateColorContext(ReadOnlySpan)");
        using SelfHandle self = AcquireSelfHandle();

        // For an empty span, GetPinnableReference yields a null reference, so a null pointer with
        // length 0 is passed on.
        fixed (byte* pProfileBytes = &profileBytes.GetPinnableReference())
        using (ComPtr<IWICColorContext> pColorContext = default)
        {
            self.pWICImagingFactory2->CreateColorContext(pColorContext.GetAddressOf()).ThrowOnError();
            // checked throws OverflowException when the length does not fit in uint; negative
            // lengths are not possible for spans.
            pColorContext.Get()->InitializeFromMemory(pProfileBytes, checked((uint)profileBytes.Length)).ThrowOnError();
            return ComObjectRef.CreateRef<IColorContext>(pColorContext).NotNull();
        }
    }

    /// <summary>
    /// Returns a source that converts source's pixels from sourceContext's color space into
    /// dstContext's, in dstPixelFormat.
    /// </summary>
    public unsafe IBitmapSource CreateColorTransformedBitmap(
        IBitmapSource source,
        IColorContext sourceContext,
        IColorContext dstContext,
        in PixelFormat dstPixelFormat)
    {
        using SelfHandle self = AcquireSelfHandle();

        // The three native pointers are each acquired in their own try so that one already taken
        // is released even if a later GetIUnknown throws; they are released in reverse order.
        ComPtr<IWICBitmapSource> spOldBitmapSource = default;
        try
        {
            ComObject.GetIUnknown<IWICBitmapSource>(source, &spOldBitmapSource).ThrowOnError();

            ComPtr<IWICColorContext> spSourceContext = default;
            try
            {
                ComObject.GetIUnknown<IWICColorContext>(sourceContext, &spSourceContext).ThrowOnError();

                ComPtr<IWICColorContext> spDstContext = default;
                try
                {
                    ComObject.GetIUnknown<IWICColorContext>(dstContext, &spDstContext).ThrowOnError();

                    using ComPtr<IWICColorTransform> spColorTransformer = default;
                    self.pWICImagingFactory2->CreateColorTransformer(spColorTransformer.GetAddressOf()).ThrowOnError();
                    // Pinned and reinterpreted as a GUID, like the pixel format in CreateBitmap.
                    fixed (PixelFormat* pDstPixelFormat = &dstPixelFormat)
                    {
                        spColorTransformer.Get()->Initialize(
                            spOldBitmapSource,
                            spSourceContext,
                            spDstContext,
                            (Guid*)pDstPixelFormat).ThrowOnError();
                    }
                    return ComObjectRef.CreateRef<IBitmapSource>(spColorTransformer).NotNull();
                }
                finally
                {
                    spDstContext.Dispose();
                }
            }
            finally
            {
                spSourceContext.Dispose();
            }
        }
        finally
        {
            spOldBitmapSource.Dispose();
        }
    }

    /// <summary>
    /// Enumerates the installed imaging components that match componentTypes, filtered by options.
    /// </summary>
    public unsafe IEnumerable<IImagingComponentInfo> CreateComponentEnumerator(
        ImagingComponentType componentTypes,
        ImagingComponentEnumerateOptions options)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IEnumUnknown> spEnumUnknown = default;
        // Both flag sets are passed to the native call as raw uint values.
        self.pWICImagingFactory2->CreateComponentEnumerator((uint)componentTypes, (uint)options, spEnumUnknown.GetAddressOf()).ThrowOnError();
        // The native enumerator is wrapped and exposed as a sequence of IImagingComponentInfo
        // through CastOrTransferRefs.
        return ComObjectRef.CreateRef<IObjectRefEnumerable>(spEnumUnknown).NotNull()
            .CastOrTransferRefs<IImagingComponentInfo>(true);
    }

    /// <summary>
    /// Looks up the component info for a single component ID.
    /// </summary>
    public unsafe IImagingComponentInfo CreateComponentInfo(in ImagingComponentID componentID)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICComponentInfo> spComponentInfo = default;
        // Pinned and reinterpreted as a GUID for the native call.
        fixed (ImagingComponentID* pComponentID = &componentID)
        {
            self.pWICImagingFactory2->CreateComponentInfo((Guid*)pComponentID, spComponentInfo.GetAddressOf()).ThrowOnError();
        }
        return ComObjectRef.CreateRef<IImagingComponentInfo>(spComponentInfo).NotNull();
    }

    /// <summary>
    /// Opens a decoder for stream; when containerFormat is given, that format's decoder is used,
    /// otherwise WIC picks one from the stream contents.
    /// </summary>
    public unsafe IBitmapDecoder CreateDecoder(
        Stream stream,
        BitmapDecodeOptions metadataOptions,
        in ContainerFormat? containerFormat,
        in VendorID? preferredVendor)
    {
        using SelfHandle self = AcquireSelfHandle();

        // Holds the native stream taken from the managed Stream; released in the finally block.
        ComPtr<IStream> spStream = default;
        try
        {
            ComObject.GetIUnknown<IStream>(stream, &spStream).ThrowOnError();

            using ComPtr<IWICBitmapDecoder> spDecoder = default;
            // Unsafe.AsRef strips the in so the nullable can be pinned;
            // DangerousGetValueOrNullReference gives a reference to the value or a null reference,
            // so each pointer is null when its argument has no value.
            fixed (ContainerFormat* pContainerFormat = &Unsafe.AsRef(in containerFormat).DangerousGetValueOrNullReference())
            fixed (VendorID* pPreferredVendor = &Unsafe.AsRef(in preferredVendor).DangerousGetValueOrNullReference())
            using (var tunnel = new ExceptionTunnel())
            {
                // With a known format, the decoder is created first and then given the stream;
                // without one, a single call creates the decoder from the stream.
                if (containerFormat.HasValue)
                {
                    self.pWICImagingFactory2->CreateDecoder((Guid*)pContainerFormat, (Guid*)pPreferredVendor, spDecoder.GetAddressOf()).ThrowOnError();
                    // The call that reads from spStream reports failure through the tunnel rather
                    // than through ThrowOnError directly, as do the other stream-reading calls
                    // here.
                    tunnel.ThrowOnError(spDecoder.Get()->Initialize(spStream, (WICDecodeOptions)metadataOptions));
                }
                else
                {
                    tunnel.ThrowOnError(self.pWICImagingFactory2->CreateDecoderFromStream(spStream, (Guid*)pPreferredVendor, (WICDecodeOptions)metadataOptions, spDecoder.GetAddressOf()));
                }
            }

            return ComObjectRef.CreateRef<IBitmapDecoder>(spDecoder).NotNull();
        }
        finally
        {
            spStream.Dispose();
        }
    }

    /// <summary>
    /// Creates a decoder for the given container format without binding it to any stream.
    /// </summary>
    public unsafe IBitmapDecoder CreateDecoder(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICBitmapDecoder> spDecoder = default;
        fixed (ContainerFormat* pContainerFormat = &containerFormat)
        fixed (VendorID* pPreferredVendor = &Unsafe.AsRef(in preferredVendor).DangerousGetValueOrNullReference())
        {
            self.pWICImagingFactory2->CreateDecoder((Guid*)pContainerFormat, (Guid*)pPreferredVendor, spDecoder.GetAddressOf()).ThrowOnError();
        }

        return ComObjectRef.CreateRef<IBitmapDecoder>(spDecoder).NotNull();
    }

    /// <summary>
    /// Creates a throwaway decoder for the format only to read its decoder info; the decoder itself
    /// is released when the method exits.
    /// </summary>
    public unsafe IBitmapDecoderInfo CreateDecoderInfo(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICBitmapDecoder> spDecoder = default;
        fixed (ContainerFormat* pContainerFormat = &containerFormat)
        fixed (VendorID* pPreferredVendor = &Unsafe.AsRef(in preferredVendor).DangerousGetValueOrNullReference())
        {
            self.pWICImagingFactory2->CreateDecoder((Guid*)pContainerFormat, (Guid*)pPreferredVendor, spDecoder.GetAddressOf()).ThrowOnError();
        }

        // Declared without using and released in the finally block, both after a successful return
        // and after a throw.
        ComPtr<IWICBitmapDecoderInfo> spDecoderInfo = default;
        try
        {
            spDecoder.Get()->GetDecoderInfo(spDecoderInfo.GetAddressOf()).ThrowOnError();
            return ComObjectRef.CreateRef<IBitmapDecoderInfo>(spDecoderInfo).NotNull();
        }
        finally
        {
            spDecoderInfo.Dispose();
        }
    }

    /// <summary>
    /// Creates an encoder for the container format and binds it to stream.
    /// </summary>
    public unsafe IBitmapEncoder CreateEncoder(
        Stream stream,
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IStream> spStream = default;
        try
        {
            ComObject.GetIUnknown<IStream>(stream, &spStream).ThrowOnError();

            using ComPtr<IWICBitmapEncoder> spEncoder = default;
            fixed (ContainerFormat* pContainerFormat = &containerFormat)
            fixed (VendorID* pPreferredVendor = &Unsafe.AsRef(in preferredVendor).DangerousGetValueOrNullReference())
            {
                self.pWICImagingFactory2->CreateEncoder((Guid*)pContainerFormat, (Guid*)pPreferredVendor, spEncoder.GetAddressOf()).ThrowOnError();
            }

            // Binds the encoder to the stream with the no-cache option; this must follow creation
            // and precede wrapping.
            spEncoder.Get()->Initialize(spStream, WICBitmapEncoderCacheOption.WICBitmapEncoderNoCache).ThrowOnError();
            return ComObjectRef.CreateRef<IBitmapEncoder>(spEncoder).NotNull();
        }
        finally
        {
            spStream.Dispose();
        }
    }

    /// <summary>
    /// Creates an encoder for the container format without binding it to any stream.
    /// </summary>
    public unsafe IBitmapEncoder CreateEncoder(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICBitmapEncoder> spEncoder = default;
        fixed (ContainerFormat* pContainerFormat = &containerFormat)
        fixed (VendorID* pPreferredVendor = &Unsafe.AsRef(in preferredVendor).DangerousGetValueOrNullReference())
        {
            self.pWICImagingFactory2->CreateEncoder((Guid*)pContainerFormat, (Guid*)pPreferredVendor, spEncoder.GetAddressOf()).ThrowOnError();
        }

        return ComObjectRef.CreateRef<IBitmapEncoder>(spEncoder).NotNull();
    }

    /// <summary>
    /// Creates a throwaway encoder for the format only to read its encoder info; both local
    /// pointers are released on exit.
    /// </summary>
    public unsafe IBitmapEncoderInfo CreateEncoderInfo(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICBitmapEncoder> spEncoder = default;
        fixed (ContainerFormat* pContainerFormat = &containerFormat)
        fixed (VendorID* pPreferredVendor = &Unsafe.AsRef(in preferredVendor).DangerousGetValueOrNullReference())
        {
            self.pWICImagingFactory2->CreateEncoder((Guid*)pContainerFormat, (Guid*)pPreferredVendor, spEncoder.GetAddressOf()).ThrowOnError();
        }

        ComPtr<IWICBitmapEncoderInfo> spEncoderInfo = default;
        try
        {
            spEncoder.Get()->GetEncoderInfo(spEncoderInfo.GetAddressOf()).ThrowOnError();
            return ComObjectRef.CreateRef<IBitmapEncoderInfo>(spEncoderInfo).NotNull();
        }
        finally
        {
            spEncoderInfo.Dispose();
        }
    }

    /// <summary>
    /// Creates a fast metadata encoder for the decoder's container.
    /// </summary>
    public unsafe IFastMetadataEncoder CreateFastMetadataEncoderFromDecoder(IBitmapDecoder decoder)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IWICBitmapDecoder> spDecoder = default;
        try
        {
            ComObject.GetIUnknown<IWICBitmapDecoder>(decoder, &spDecoder).ThrowOnError();

            using ComPtr<IWICFastMetadataEncoder> spFastEncoder = default;
            self.pWICImagingFactory2->CreateFastMetadataEncoderFromDecoder(spDecoder, spFastEncoder.GetAddressOf()).ThrowOnError();
            return ComObjectRef.CreateRef<IFastMetadataEncoder>(spFastEncoder).NotNull();
        }
        finally
        {
            spDecoder.Dispose();
        }
    }

    /// <summary>
    /// Creates a fast metadata encoder for a single decoded frame.
    /// </summary>
    public unsafe IFastMetadataEncoder CreateFastMetadataEncoderFromFrameDecode(IBitmapFrameDecode frameDecode)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IWICBitmapFrameDecode> spFrameDecode = default;
        try
        {
            ComObject.GetIUnknown<IWICBitmapFrameDecode>(frameDecode, &spFrameDecode).ThrowOnError();

            using ComPtr<IWICFastMetadataEncoder> spFastEncoder = default;
            self.pWICImagingFactory2->CreateFastMetadataEncoderFromFrameDecode(spFrameDecode, spFastEncoder.GetAddressOf()).ThrowOnError();
            return ComObjectRef.CreateRef<IFastMetadataEncoder>(spFastEncoder).NotNull();
        }
        finally
        {
            spFrameDecode.Dispose();
        }
    }

    /// <summary>
    /// Creates an image encoder tied to the Direct2D device held by device.
    /// </summary>
    public unsafe IImageEncoder CreateImageEncoder(IDevice device)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<ID2D1Device> spDevice = default;
        try
        {
            // The managed device must wrap an ID2D1Device, or GetIUnknown fails and ThrowOnError
            // throws.
            ComObject.GetIUnknown<ID2D1Device>(device, &spDevice).ThrowOnError();

            using ComPtr<IWICImageEncoder> spImageEncoder = default;
            self.pWICImagingFactory2->CreateImageEncoder(spDevice, spImageEncoder.GetAddressOf()).ThrowOnError();
            return ComObjectRef.CreateRef<IImageEncoder>(spImageEncoder).NotNull();
        }
        finally
        {
            spDevice.Dispose();
        }
    }

    /// <summary>
    /// Builds a palette of up to colorCount colors chosen from the bitmap's pixels, optionally with
    /// a transparent entry.
    /// </summary>
    public unsafe IPalette CreatePaletteFromBitmap(IBitmapSource bitmap, int colorCount, bool addTransparentColor)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IWICBitmapSource> spBitmap = default;
        try
        {
            ComObject.GetIUnknown<IWICBitmapSource>(bitmap, &spBitmap).ThrowOnError();

            using ComPtr<IWICPalette> spPalette = default;
            self.pWICImagingFactory2->CreatePalette(spPalette.GetAddressOf()).ThrowOnError();
            // colorCount is cast to uint unchecked, so a negative count becomes a very large
            // value.
            spPalette.Get()->InitializeFromBitmap(spBitmap, (uint)colorCount, addTransparentColor).ThrowOnError();
            return ComObjectRef.CreateRef<IPalette>(spPalette).NotNull();
        }
        finally
        {
            spBitmap.Dispose();
        }
    }

    /// <summary>
    /// Returns an empty, uninitialized palette.
    /// </summary>
    public unsafe IPalette CreatePalette()
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICPalette> spPalette = default;
        self.pWICImagingFactory2->CreatePalette(spPalette.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IPalette>(spPalette).NotNull();
    }

    /// <summary>
    /// Returns a palette filled with one of the predefined palettes.
    /// </summary>
    public unsafe IPalette CreatePalette(BitmapPaletteType paletteType, bool addTransparentColor)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICPalette> spPalette = default;
        self.pWICImagingFactory2->CreatePalette(spPalette.GetAddressOf()).ThrowOnError();
        // The managed palette type is cast straight to the native enum, so both must share the
        // same numeric values.
        spPalette.Get()->InitializePredefined((WICBitmapPaletteType)paletteType, addTransparentColor).ThrowOnError();
        return ComObjectRef.CreateRef<IPalette>(spPalette).NotNull();
    }

    /// <summary>
    /// Creates a metadata query writer for the given metadata format, optionally from a preferred
    /// vendor.
    /// </summary>
    public unsafe IMetadataQueryWriter CreateQueryWriter(
        in MetadataFormat metadataFormat,
        in VendorID? preferredVendor)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICMetadataQueryWriter> spQueryWriter = default;
        fixed (MetadataFormat* pMetadataFormat = &metadataFormat)
        fixed (VendorID* pPreferredVendor = &Unsafe.AsRef(in preferredVendor).DangerousGetValueOrNullReference())
        {
            self.pWICImagingFactory2->CreateQueryWriter((Guid*)pMetadataFormat, (Guid*)pPreferredVendor, spQueryWriter.GetAddressOf()).ThrowOnError();
        }

        return ComObjectRef.CreateRef<IMetadataQueryWriter>(spQueryWriter).NotNull();
    }

    /// <summary>
    /// Creates a query writer prefilled from an existing query reader's metadata.
    /// </summary>
    public unsafe IMetadataQueryWriter CreateQueryWriterFromReader(
        IMetadataQueryReader queryReader,
        in VendorID? preferredVendor)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IWICMetadataQueryReader> spQueryReader = default;
        try
        {
            ComObject.GetIUnknown<IWICMetadataQueryReader>(queryReader, &spQueryReader).ThrowOnError();

            using ComPtr<IWICMetadataQueryWriter> spQueryWriter = default;
            // The vendor pointer is null when preferredVendor has no value; the native call's
            // failure is reported through the tunnel.
            fixed (VendorID* pPreferredVendor = &Unsafe.AsRef(in preferredVendor).DangerousGetValueOrNullReference())
            using (var tunnel = new ExceptionTunnel())
            {
                tunnel.ThrowOnError(self.pWICImagingFactory2->CreateQueryWriterFromReader(spQueryReader, (Guid*)pPreferredVendor, spQueryWriter.GetAddressOf()));
            }

            return ComObjectRef.CreateRef<IMetadataQueryWriter>(spQueryWriter).NotNull();
        }
        finally
        {
            spQueryReader.Dispose();
        }
    }

    /// <summary>
    /// Every factory method starts with this, so no native call can run on a disposed wrapper.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    /// <summary>
    /// A ref struct cannot leave the stack frame, so the borrowed raw pointer cannot outlive the
    /// using scope that guards it.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICImagingFactory2 self;

        /// <summary>
        /// Returns the native pointer without adding a reference; it is valid only while this
        /// handle is alive.
        /// </summary>
        public unsafe IWICImagingFactory2* pWICImagingFactory2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICImagingFactory2*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICImagingFactory2 self)
        {
            // Throws before any native call when the wrapper has already been disposed.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable to the end of the using scope, so the GC cannot collect
            // it while its borrowed pointer is still in use.
            GC.KeepAlive(this.self);
        }
    }

    internal static unsafe WICImagingFactory2 Create(IWICImagingFactory2* pObject)
    {
        return new WICImagingFactory2(pObject);
    }

    /// <summary>
    /// Returns a wrapper only when the object supports IWICImagingFactory2, and null instead of
    /// throwing when QueryInterface fails.
    /// </summary>
    internal static unsafe WICImagingFactory2? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICImagingFactory2> spImagingFactory = default;
        // The reference QueryInterface added is held by spImagingFactory and released when the
        // method returns, after Create has run.
        return pUnknown->QueryInterface(__uuidof<IWICImagingFactory2>(), (void**)spImagingFactory.GetAddressOf()).SUCCEEDED ? Create(spImagingFactory.Get()) : null;
    }

    /// <summary>
    /// Builds a proxy around innerRef that exposes the factory pointer.
    /// </summary>
    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICImagingFactory2* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.WICImagingFactory2Proxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// Proxy counterpart of TryCreate: null when the object does not support IWICImagingFactory2.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICImagingFactory2> spImagingFactory = default;
        return pUnknown->QueryInterface(__uuidof<IWICImagingFactory2>(), (void**)spImagingFactory.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef, spImagingFactory.Get(), proxyOptions) : null;
    }
}
