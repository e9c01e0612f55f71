/*
 * Wraps a native WIC IWICImagingFactory2 pointer and exposes its factory calls through the
 * program's imaging interfaces. Nearly every public method first acquires a SelfHandle, which
 * checks that the wrapper is not disposed and supplies the raw factory pointer. It then turns
 * managed arguments into native interfaces with GetIUnknown, calls the factory, initializes the
 * new object and wraps the result with ComObjectRef.CreateRef. Native references picked up along
 * the way sit in ComPtr locals and are released on every exit path, and failing HRESULTs become
 * exceptions through ThrowOnError. Static helpers build wrappers or proxies from a pointer, first
 * querying a plain IUnknown for IWICImagingFactory2.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PointerToolkit;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Direct2D1.Effects;
using CommunityToolkit.Diagnostics;
using System.Numerics;

using static PaintDotNet.Interop.ComObject;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging
{
    [ComObjectRefImpl<IWICImagingFactory2>]
    internal partial class WICImagingFactory
        : ComObjectRef,
        IImagingFactoryInternal
    {
        /// <summary>
        /// Hands the factory pointer, as IUnknown, to the ComObjectRef base, which owns it from
        /// here on; every later call reaches it through AcquireSelfHandle.
        /// </summary>
        public unsafe WICImagingFactory(IWICImagingFactory2* pObject)
            : base((IUnknown*)pObject)
        {
        }

        #region TryAddMemoryPressure

        /// <summary>
        /// Reports the approximate native pixel-buffer size of a wrapped bitmap to the base class
        /// as memory pressure. Returns true only when the bitmap is a ComObjectRef wrapper and its
        /// pixel format reports a bits-per-pixel value.
        /// </summary>
        private bool TryAddMemoryPressure(IBitmap bitmap)
        {
            // Only managed wrapper COM objects support adding memory pressure.
            if (bitmap is not ComObjectRef nativeBitmap)
            {
                // Other IBitmap implementations have no base-class hook to report the size to, so
                // nothing is added.
                return false;
            }

            // If this image has an invalid pixel format, then its unlikely we'll get here, but lets be defensive.
            if (!bitmap.PixelFormat.TryGetBitsPerPixel(out int bitsPerPixel))
            {
                return false;
            }

            // The buffer size is the bit count rounded up to whole bytes, and the row stride is
            // ignored. For example, 100 x 50 at 24 bpp gives (120000 + 7) / 8 = 15000 bytes, and a
            // 3 x 1 image at 1 bpp gives (3 + 7) / 8 = 1 byte.
            SizeInt32 size = bitmap.Size;
            // The width is widened to long before multiplying. At 50000 x 50000 x 32 bpp the
            // product is 8e10, which would overflow an int.
            long bufferSize = ((long)size.Width * size.Height * bitsPerPixel + 7) / 8;

            nativeBitmap.AddMemoryPressure(bufferSize);
            return true;
        }

        #endregion

        #region Interface Implementations

        /// <summary>
        /// Builds an independent copy of a palette by creating an empty WIC palette and
        /// initializing it from the source palette's native interface.
        /// </summary>
        public unsafe IPalette ClonePalette(IPalette palette)
        {
            using var self = AcquireSelfHandle();

            // A plain try/finally is used instead of 'using' because GetIUnknown needs the
            // variable's address, and C# does not allow taking the address of a using-declared
            // local.
            ComPtr<IWICPalette> spSrcPalette = default;

            try
            {
                // Fetches the source's native IWICPalette into spSrcPalette. The finally block
                // releases that reference whether or not the later steps throw.
                GetIUnknown(palette, &spSrcPalette).ThrowOnError();

                using ComPtr<IWICPalette> spNewPalette = default;
                self.pWICImagingFactory2->CreatePalette(spNewPalette.GetAddressOf()).ThrowOnError();

                // The new palette is only wrapped after it has been filled. If initialization
                // fails, the exception leaves the method and the using declaration releases the
                // half-built palette.
                spNewPalette.Get()->InitializeFromPalette(spSrcPalette.Get()).ThrowOnError();

                // The wrapper is created before spNewPalette's using scope ends, so the native
                // object is still referenced at the moment CreateRef receives it.
                return ComObjectRef.CreateRef<IPalette>(spNewPalette.Get()).NotNull();
            }
            finally
            {
                spSrcPalette.Dispose();
            }
        }

        /// <summary>
        /// Forwards to the three-argument CreateBitmap overload and passes the allocation options
        /// no further.
        /// </summary>
        public IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options)
        {
            return CreateBitmap(width, height, in pixelFormat);
        }

        /// <summary>
        /// Creates a WIC bitmap from caller-supplied pixel memory with CreateBitmapFromMemory.
        /// </summary>
        public unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, uint bufferSize)
        {
            using var self = AcquireSelfHandle();

            // E_INVALIDARG is returned if any of the following is true:
            //   • width is less than 1 or greater than UINT_MAX.
            //   • height is less than 1 or greater than UINT_MAX.
            //   • pixelFormat is NULL.
            //   • stride is NULL, and your pixel format does not contain bpp (bits per pixel) information.
            // WINCODEC_ERR_INSUFFICIENTBUFFER is returned if any of the following is true:
            //   • uiStride is less than (uiWidth * bits per pixel in the pixel format / 8 bits per byte).You can compute the bits per pixel value with CWICPixelFormatInfo::GetBitsPerPixel.
            //   • cbBufferSize is less than (uiStride* uiHeight)
            // WINCODEC_ERR_UNSUPPORTEDPIXELFORMAT is returned if pixelFormat is not supported.

            using ComPtr<IWICBitmap> spBitmap = default;

            // The in parameter may refer to heap storage, so it is pinned before its address goes
            // to native code. The cast to Guid* relies on PixelFormat having the layout of a WIC
            // pixel-format GUID.
            fixed (PixelFormat* pPixelFormat = &pixelFormat)
            {
                // The signed width, height and stride are reinterpreted as uint with no range
                // check of their own. Any invalid combination is reported by WIC through the
                // HRESULT listed in the comment above, and ThrowOnError turns it into an
                // exception.
                self.pWICImagingFactory2->CreateBitmapFromMemory(
                    (uint)width,
                    (uint)height,
                    (Guid*)pPixelFormat,
                    (uint)bufferStride,
                    bufferSize,
                    (byte*)pBuffer,
                    spBitmap.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<IBitmap>(spBitmap.Get()).NotNull();
        }

        /// <summary>
        /// Forwards to the buffer-based overload without the allocation options.
        /// </summary>
        public unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, uint bufferSize, BitmapAllocationOptions options)
        {
            return CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize);
        }

        /// <summary>
        /// Wraps a source so that it exposes only the pixels inside rect, using a WIC bitmap
        /// clipper.
        /// </summary>
        public unsafe IBitmapSource CreateBitmapClipper(
            IBitmapSource source,
            RectInt32 rect)
        {
            using var self = AcquireSelfHandle();

            ComPtr<IWICBitmapSource> spBitmapSource = default;
            try
            {
                GetIUnknown(source, &spBitmapSource).ThrowOnError();

                using ComPtr<IWICBitmapClipper> spBitmapClipper = default;

                self.pWICImagingFactory2->CreateBitmapClipper(spBitmapClipper.GetAddressOf()).ThrowOnError();

                // rect is a by-value parameter on the stack, so its address can be taken directly.
                // The cast relies on RectInt32 laying out X, Y, Width and Height as four 32-bit
                // integers, like WICRect.
                spBitmapClipper.Get()->Initialize(spBitmapSource.Get(), (WICRect*)&rect).ThrowOnError();

                return ComObjectRef.CreateRef<IBitmapSource>(spBitmapClipper.Get()).NotNull();
            }
            finally
            {
                spBitmapSource.Dispose();
            }
        }

        /// <summary>
        /// Wraps a source in a WIC flip/rotator configured by options. The options value is passed
        /// to WIC unchanged.
        /// </summary>
        public unsafe IBitmapSource CreateBitmapFlipRotator(IBitmapSource source, BitmapTransformOptions options)
        {
            using var self = AcquireSelfHandle();

            // Like the other wrapping methods, the unwrapped source reference is released in the
            // finally block. The new flip/rotator is released by its using declaration after it
            // has been wrapped.
            ComPtr<IWICBitmapSource> spBitmapSource = default;

            try
            {
                GetIUnknown(source, &spBitmapSource).ThrowOnError();

                using ComPtr<IWICBitmapFlipRotator> spFlipRotator = default;
                self.pWICImagingFactory2->CreateBitmapFlipRotator(spFlipRotator.GetAddressOf()).ThrowOnError();

                spFlipRotator.Get()->Initialize(spBitmapSource.Get(), options).ThrowOnError();

                return ComObjectRef.CreateRef<IBitmapSource>(spFlipRotator.Get()).NotNull();
            }
            finally
            {
                spBitmapSource.Dispose();
            }
        }

        /// <summary>
        /// Copies a GDI bitmap, with an optional palette, into a new WIC bitmap. The option
        /// argument tells WIC how to treat the alpha channel, and the nint handles are simply
        /// retyped as HBITMAP and HPALETTE.
        /// </summary>
        public unsafe IBitmap CreateBitmapFromHBitmap(nint hBitmap, nint hPalette, BitmapAlphaChannelOption option)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IWICBitmap> spBitmap = default;

            self.pWICImagingFactory2->CreateBitmapFromHBITMAP(
                (HBITMAP)hBitmap,
                (HPALETTE)hPalette,
                option,
                spBitmap.GetAddressOf()).ThrowOnError();

            return ComObjectRef.CreateRef<IBitmap>(spBitmap.Get()).NotNull();
        }

        /// <summary>
        /// Creates a WIC bitmap from an icon handle. The nint is retyped as HICON with no check of
        /// its own.
        /// </summary>
        public unsafe IBitmap CreateBitmapFromHIcon(nint hIcon)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IWICBitmap> spBitmap = default;
            self.pWICImagingFactory2->CreateBitmapFromHICON((HICON)hIcon, spBitmap.GetAddressOf()).ThrowOnError();

            return ComObjectRef.CreateRef<IBitmap>(spBitmap.Get()).NotNull();
        }

        /// <summary>
        /// Wraps a source in a WIC scaler that produces dstWidth x dstHeight pixels using the
        /// chosen interpolation mode. The ints are cast to uint, so any range checking is left to
        /// WIC.
        /// </summary>
        public unsafe IBitmapSource CreateBitmapScaler(IBitmapSource source, int dstWidth, int dstHeight, BitmapInterpolationMode mode)
        {
            using var self = AcquireSelfHandle();

            ComPtr<IWICBitmapSource> spBitmapSource = default;

            try
            {
                GetIUnknown(source, &spBitmapSource).ThrowOnError();

                using ComPtr<IWICBitmapScaler> spScaler = default;
                self.pWICImagingFactory2->CreateBitmapScaler(spScaler.GetAddressOf()).ThrowOnError();

                spScaler.Get()->Initialize((IWICBitmapSource*)spBitmapSource.Get(), (uint)dstWidth, (uint)dstHeight, mode).ThrowOnError();

                return ComObjectRef.CreateRef<IBitmapSource>(spScaler.Get()).NotNull();
            }
            finally
            {
                spBitmapSource.Dispose();
            }
        }

        /// <summary>
        /// Wraps source in a CWICBufferedBitmap that uses buffer as its backing store. No self
        /// handle is acquired because the native factory is not used here.
        /// </summary>
        public unsafe IBitmapSource CreateBufferedBitmap(
             IBitmapSource source,
             IBitmap buffer,
             int maxBufferHeightLog2)
        {
            // Only negative values are rejected here. The value is passed on to CWICBufferedBitmap
            // unchanged.
            Validate.IsNotNegative(maxBufferHeightLog2, nameof(maxBufferHeightLog2));

            ComPtr<IWICBitmapSource> spBitmapSource = default;
            try
            {
                GetIUnknown(source, &spBitmapSource).ThrowOnError();

                // A second, nested try/finally releases the buffer's native IWICBitmap. It is
                // released before the source's reference, in the reverse order of acquisition.
                ComPtr<IWICBitmap> spBitmap = default;
                try
                {
                    GetIUnknown(buffer, &spBitmap).ThrowOnError();

                    // The pixel format is read from the managed source, not from the buffer.
                    // GetBitsPerPixel is called without the Try form, so its own behavior applies
                    // to a format with no size.
                    var fmt = source.PixelFormat;
                    int bitsPerPixel = fmt.GetBitsPerPixel();
                    // Only whole-byte pixel sizes are accepted. For example, 32 bpp passes and 1
                    // bpp or 4 bpp throws UnsupportedPixelFormatException.
                    if ((bitsPerPixel & 7) != 0)
                    {
                        throw new UnsupportedPixelFormatException();
                    }

                    // An unsigned shift by 3 divides by 8, so 32 bpp gives 4 bytes per pixel and
                    // 24 bpp gives 3.
                    uint bytesPerPixel = (uint)(bitsPerPixel >>> 3);

                    using ComPtr<IWICBitmapSource> spBufferedBitmap = default;

                    // The object is created directly with the IWICBitmapSource IID, and the
                    // interface pointer is written into spBufferedBitmap.
                    CWICBufferedBitmap.CreateInstance(
                        spBitmapSource.Get(),
                        spBitmap.Get(),
                        bytesPerPixel,
                        maxBufferHeightLog2,
                        __uuidof<IWICBitmapSource>(),
                        (void**)spBufferedBitmap.GetAddressOf()).ThrowOnError();

                    return ComObjectRef.CreateRef<IBitmapSource>(spBufferedBitmap.Get()).NotNull();
                }
                finally
                {
                    spBitmap.Dispose();
                }
            }
            finally
            {
                spBitmapSource.Dispose();
            }
        }

        /// <summary>
        /// Creates a color context for a standard EXIF color space. The Systrace event scope opened
        /// above it covers the whole call and closes when the method returns.
        /// </summary>
        public unsafe IColorContext CreateColorContext(ExifColorSpace exifColorSpace)
        {
            using BeginEventScope eventScope = Systrace.BeginEvent($"{nameof(WICImagingFactory)}::{nameof(CreateColorContext)}(ExifColorSpace)");

            using var self = AcquireSelfHandle();

            using ComPtr<IWICColorContext> spColorContext = default;
            self.pWICImagingFactory2->CreateColorContext(spColorContext.GetAddressOf()).ThrowOnError();

            // The enum value is passed to WIC as its raw uint.
            spColorContext.Get()->InitializeFromExifColorSpace((uint)exifColorSpace).ThrowOnError();

            return ComObjectRef.CreateRef<IColorContext>(spColorContext.Get()).NotNull();
        }

        /// <summary>
        /// Creates a color context from an ICC profile held in memory, traced like the EXIF
        /// overload.
        /// </summary>
        public unsafe IColorContext CreateColorContext(ReadOnlySpan<byte> profileBytes)
        {
            using BeginEventScope eventScope = Systrace.BeginEvent($"{nameof(WICImagingFactory)}::{nameof(CreateColorContext)}(ReadOnlySpan)");

            using var self = AcquireSelfHandle();

            // Pins the profile bytes for the native call. For an empty span GetPinnableReference
            // returns a null reference, so pProfile is null and the length passed is 0.
            fixed (byte* pProfile = &profileBytes.GetPinnableReference())
            {
                using ComPtr<IWICColorContext> spColorContext = default;
                // The context is created and initialized inside the fixed block. This keeps the
                // bytes pinned while InitializeFromMemory reads them.
                self.pWICImagingFactory2->CreateColorContext(spColorContext.GetAddressOf()).ThrowOnError();

                spColorContext.Get()->InitializeFromMemory(pProfile, checked((uint)profileBytes.Length)).ThrowOnError();

                return ComObjectRef.CreateRef<IColorContext>(spColorContext.Get()).NotNull();
            }
        }

        /// <summary>
        /// Wraps a source in a WIC color transform from sourceContext to dstContext that outputs
        /// dstPixelFormat.
        /// </summary>
        public unsafe IBitmapSource CreateColorTransformedBitmap(
            IBitmapSource source,
            IColorContext sourceContext,
            IColorContext dstContext,
            in PixelFormat dstPixelFormat)
        {
            using var self = AcquireSelfHandle();

            ComPtr<IWICBitmapSource> spBitmapSource = default;

            try
            {
                GetIUnknown(source, &spBitmapSource).ThrowOnError();

                // Each native argument gets its own try/finally, so a failure while unwrapping a
                // later argument still releases the ones already obtained. They are released
                // innermost first: destination context, then source context, then the source
                // bitmap.
                ComPtr<IWICColorContext> spSrcColorContext = default;

                try
                {
                    GetIUnknown(sourceContext, &spSrcColorContext).ThrowOnError();

                    ComPtr<IWICColorContext> spDstColorContext = default;

                    try
                    {
                        GetIUnknown(dstContext, &spDstColorContext).ThrowOnError();

                        using ComPtr<IWICColorTransform> spColorTransformer = default;
                        self.pWICImagingFactory2->CreateColorTransformer(spColorTransformer.GetAddressOf()).ThrowOnError();

                        // The in parameter is pinned so that its address stays valid during
                        // Initialize. It is read as a pixel-format GUID.
                        fixed (PixelFormat* pDstPixelFormat = &dstPixelFormat)
                        {
                            spColorTransformer.Get()->Initialize(
                                spBitmapSource.Get(),
                                spSrcColorContext.Get(),
                                spDstColorContext.Get(),
                                (Guid*)pDstPixelFormat).ThrowOnError();
                        }

                        return ComObjectRef.CreateRef<IBitmapSource>(spColorTransformer.Get()).NotNull();
                    }
                    finally
                    {
                        spDstColorContext.Dispose();
                    }
                }
                finally
                {
                    spSrcColorContext.Dispose();
                }
            }
            finally
            {
                spBitmapSource.Dispose();
            }
        }

        /// <summary>
        /// Enumerates installed WIC components of the requested types. The native IEnumUnknown is
        /// wrapped as an IObjectRefEnumerable and then adapted with CastOrTransferRefs(true) into a
        /// sequence of IImagingComponentInfo.
        /// </summary>
        public unsafe IEnumerable<IImagingComponentInfo> CreateComponentEnumerator(
            ImagingComponentType componentTypes,
            ImagingComponentEnumerateOptions options)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IEnumUnknown> spEnumUnknown = default;
            // Both enum arguments are passed to WIC as raw uint flag values.
            self.pWICImagingFactory2->CreateComponentEnumerator(
                (uint)componentTypes,
                (uint)options,
                spEnumUnknown.GetAddressOf()).ThrowOnError();

            return ComObjectRef.CreateRef<IObjectRefEnumerable>(spEnumUnknown.Get()).NotNull().CastOrTransferRefs<IImagingComponentInfo>(true);
        }

        /// <summary>
        /// Looks up the WIC component info for a component ID. The ID is pinned and read as a GUID.
        /// </summary>
        public unsafe IImagingComponentInfo CreateComponentInfo(in ImagingComponentID componentID)
        {
            using var self = AcquireSelfHandle();

            using var spComponentInfo = new ComPtr<IWICComponentInfo>();
            fixed (ImagingComponentID* pComponentID = &componentID)
            {
                self.pWICImagingFactory2->CreateComponentInfo((Guid*)pComponentID, spComponentInfo.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<IImagingComponentInfo>(spComponentInfo.Get()).NotNull();
        }

        /// <summary>
        /// Opens a decoder on a managed stream. When containerFormat is given, that format's
        /// decoder is created and initialized on the stream. When it is null, WIC chooses a decoder
        /// from the stream's contents.
        /// </summary>
        public unsafe IBitmapDecoder CreateDecoderFromStream(
            Stream stream,
            BitmapDecodeOptions metadataOptions,
            in ContainerFormat? containerFormat,
            in VendorID? preferredVendor)
        {
            using var self = AcquireSelfHandle();

            // Receives the native IStream obtained from the managed stream. It is held outside a
            // using declaration because its address is passed to GetIUnknown.
            ComPtr<IStream> spStream = default;

            try
            {
                HRESULT hr = GetIUnknown(stream, &spStream);
                hr.ThrowOnError();

                using ComPtr<IWICBitmapDecoder> spDecoder = default;

                // For a null nullable, DangerousGetValueOrNullReference returns a null reference,
                // so the pinned pointer is null. This lets a missing container format or vendor
                // reach WIC as a NULL GUID pointer.
                fixed (ContainerFormat* pContainerFormat = &containerFormat.DangerousGetValueOrNullReference())
                fixed (VendorID* pPreferredVendor = &preferredVendor.DangerousGetValueOrNullReference())
                {
                    // Failures of the calls that read through the stream are routed through
                    // exceptionTunnel.ThrowOnError. CreateDecoder, which does not receive the
                    // stream, uses the plain ThrowOnError.
                    using (ExceptionTunnel exceptionTunnel = new ExceptionTunnel())
                    {
                        if (containerFormat.HasValue)
                        {
                            // containerFormat is known to have a value here, so pContainerFormat
                            // is non-null. pPreferredVendor may still be null.
                            hr = self.pWICImagingFactory2->CreateDecoder((Guid*)pContainerFormat, (Guid*)pPreferredVendor, spDecoder.GetAddressOf());
                            hr.ThrowOnError();

                            // Initialize only runs once CreateDecoder has succeeded, so spDecoder
                            // is non-null at this point.
                            hr = spDecoder.Get()->Initialize(spStream.Get(), metadataOptions);
                            exceptionTunnel.ThrowOnError(hr);
                        }
                        else
                        {
                            hr = self.pWICImagingFactory2->CreateDecoderFromStream(
                                  spStream.Get(),
                                  (Guid*)pPreferredVendor,
                                  metadataOptions,
                                  spDecoder.GetAddressOf());
                            exceptionTunnel.ThrowOnError(hr);
                        }
                    }
                }

                // Reached only when every call above succeeded.
                return ComObjectRef.CreateRef<IBitmapDecoder>(spDecoder.Get()).NotNull();
            }
            finally
            {
                spStream.Dispose();
            }
        }

        /// <summary>
        /// Returns the decoder info for a container format by creating a throwaway decoder and
        /// asking it for its info. The decoder itself is released when the method exits.
        /// </summary>
        public unsafe IBitmapDecoderInfo CreateDecoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IWICBitmapDecoder> spDecoder = default;
            fixed (ContainerFormat* pContainerFormat = &containerFormat)
            fixed (VendorID* pPreferredVendor = &preferredVendor.DangerousGetValueOrNullReference())
            {
                self.pWICImagingFactory2->CreateDecoder(
                    (Guid*)pContainerFormat,
                    (Guid*)pPreferredVendor,
                    spDecoder.GetAddressOf()).ThrowOnError();
            }

            // Declared outside a using block so that the finally below can release it even if
            // GetDecoderInfo fails part way.
            ComPtr<IWICBitmapDecoderInfo> spDecoderInfo = default;

            try
            {
                spDecoder.Get()->GetDecoderInfo(spDecoderInfo.GetAddressOf()).ThrowOnError();

                return ComObjectRef.CreateRef<IBitmapDecoderInfo>(spDecoderInfo.Get()).NotNull();
            }
            finally
            {
                spDecoderInfo.Dispose();
            }
        }

        /// <summary>
        /// Creates an encoder for containerFormat and binds it to the managed stream. The encoder
        /// is initialized in WIC's no-cache mode.
        /// </summary>
        public unsafe IBitmapEncoder CreateEncoder(
            Stream stream,
            in ContainerFormat containerFormat,
            in VendorID? preferredVendor)
        {
            using var self = AcquireSelfHandle();

            ComPtr<IStream> spStream = default;

            try
            {
                GetIUnknown(stream, &spStream).ThrowOnError();

                using ComPtr<IWICBitmapEncoder> spEncoder = default;
                fixed (ContainerFormat* pContainerFormat = &containerFormat)
                fixed (VendorID* pPreferredVendor = &preferredVendor.DangerousGetValueOrNullReference())
                {
                    self.pWICImagingFactory2->CreateEncoder(
                        (Guid*)pContainerFormat,
                        (Guid*)pPreferredVendor,
                        spEncoder.GetAddressOf()).ThrowOnError();
                }

                // Initialize runs only after the encoder exists, and before the pointer is
                // wrapped, so callers receive an encoder that is already attached to the stream.
                spEncoder.Get()->Initialize(spStream.Get(), WICBitmapEncoderCacheOption.WICBitmapEncoderNoCache).ThrowOnError();

                return ComObjectRef.CreateRef<IBitmapEncoder>(spEncoder.Get()).NotNull();
            }
            finally
            {
                spStream.Dispose();
            }
        }

        /// <summary>
        /// Returns the encoder info for a container format by creating a temporary encoder and
        /// querying it. Nothing is bound to a stream.
        /// </summary>
        public unsafe IBitmapEncoderInfo CreateEncoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IWICBitmapEncoder> spEncoder = default;

            fixed (ContainerFormat* pContainerFormat = &containerFormat)
            fixed (VendorID* pPreferredVendor = &preferredVendor.DangerousGetValueOrNullReference())
            {
                self.pWICImagingFactory2->CreateEncoder(
                    (Guid*)pContainerFormat,
                    (Guid*)pPreferredVendor,
                    spEncoder.GetAddressOf()).ThrowOnError();
            }

            // As in CreateDecoderInfo, the finally releases the info reference. The temporary
            // encoder is released by its using declaration.
            ComPtr<IWICBitmapEncoderInfo> spEncoderInfo = default;
            try
            {
                spEncoder.Get()->GetEncoderInfo(spEncoderInfo.GetAddressOf()).ThrowOnError();

                return ComObjectRef.CreateRef<IBitmapEncoderInfo>(spEncoderInfo.Get()).NotNull();
            }
            finally
            {
                spEncoderInfo.Dispose();
            }
        }

        /// <summary>
        /// Creates a fast metadata encoder for an open decoder by passing the decoder's native
        /// interface to WIC.
        /// </summary>
        public unsafe IFastMetadataEncoder CreateFastMetadataEncoderFromDecoder(IBitmapDecoder decoder)
        {
            using var self = AcquireSelfHandle();

            ComPtr<IWICBitmapDecoder> spDecoder = default;
            try
            {
                GetIUnknown(decoder, &spDecoder).ThrowOnError();

                using ComPtr<IWICFastMetadataEncoder> spFastEncoder = default;

                self.pWICImagingFactory2->CreateFastMetadataEncoderFromDecoder(
                    spDecoder.Get(),
                    spFastEncoder.GetAddressOf()).ThrowOnError();

                return ComObjectRef.CreateRef<IFastMetadataEncoder>(spFastEncoder.Get()).NotNull();
            }
            finally
            {
                spDecoder.Dispose();
            }
        }

        /// <summary>
        /// Same as the decoder overload, but works on a single decoded frame.
        /// </summary>
        public unsafe IFastMetadataEncoder CreateFastMetadataEncoderFromFrameDecode(IBitmapFrameDecode frameDecode)
        {
            using var self = AcquireSelfHandle();

            ComPtr<IWICBitmapFrameDecode> spFrameDecode = default;
            try
            {
                GetIUnknown(frameDecode, &spFrameDecode).ThrowOnError();

                using ComPtr<IWICFastMetadataEncoder> spFastEncoder = default;
                self.pWICImagingFactory2->CreateFastMetadataEncoderFromFrameDecode(
                    spFrameDecode.Get(),
                    spFastEncoder.GetAddressOf()).ThrowOnError();

                return ComObjectRef.CreateRef<IFastMetadataEncoder>(spFastEncoder.Get()).NotNull();
            }
            finally
            {
                spFrameDecode.Dispose();
            }
        }

        /// <summary>
        /// Creates a WIC image encoder tied to a Direct2D device by unwrapping the device to
        /// ID2D1Device.
        /// </summary>
        public unsafe IImageEncoder CreateImageEncoder(Direct2D1.IDevice device)
        {
            using var self = AcquireSelfHandle();

            // Uses the same try/finally release pattern as the other unwrapped arguments.
            ComPtr<ID2D1Device> pd2d1Device = default;

            try
            {
                GetIUnknown(device, &pd2d1Device).ThrowOnError();

                using ComPtr<IWICImageEncoder> spImageEncoder = default;
                self.pWICImagingFactory2->CreateImageEncoder(pd2d1Device.Get(), spImageEncoder.GetAddressOf()).ThrowOnError();

                return ComObjectRef.CreateRef<IImageEncoder>(spImageEncoder.Get()).NotNull();
            }
            finally
            {
                pd2d1Device.Dispose();
            }
        }

        /// <summary>
        /// Builds a palette of up to colorCount colors derived from a bitmap's pixels. When
        /// addTransparentColor is set, a transparent entry is requested as well.
        /// </summary>
        public unsafe IPalette CreatePaletteFromBitmap(IBitmapSource bitmap, int colorCount, bool addTransparentColor)
        {
            using var self = AcquireSelfHandle();

            ComPtr<IWICBitmapSource> spBitmap = default;
            try
            {
                GetIUnknown(bitmap, &spBitmap).ThrowOnError();

                using ComPtr<IWICPalette> spPalette = default;

                self.pWICImagingFactory2->CreatePalette(spPalette.GetAddressOf()).ThrowOnError();

                // The count is passed to WIC as uint with no local range check.
                spPalette.Get()->InitializeFromBitmap(
                    (IWICBitmapSource*)spBitmap.Get(),
                    (uint)colorCount,
                    addTransparentColor).ThrowOnError();

                return ComObjectRef.CreateRef<IPalette>(spPalette.Get()).NotNull();
            }
            finally
            {
                spBitmap.Dispose();
            }
        }

        /// <summary>
        /// Creates a palette filled with one of WIC's predefined palette types.
        /// </summary>
        public unsafe IPalette CreatePalette(BitmapPaletteType paletteType, bool addTransparentColor)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IWICPalette> spPalette = default;
            self.pWICImagingFactory2->CreatePalette(spPalette.GetAddressOf()).ThrowOnError();

            spPalette.Get()->InitializePredefined(paletteType, addTransparentColor).ThrowOnError();

            return ComObjectRef.CreateRef<IPalette>(spPalette.Get()).NotNull();
        }

        /// <summary>
        /// Creates an empty metadata query writer for a metadata format. As elsewhere, a null
        /// vendor reaches WIC as a null GUID pointer.
        /// </summary>
        public unsafe IMetadataQueryWriter CreateQueryWriter(
            in MetadataFormat metadataFormat,
            in VendorID? preferredVendor)
        {
            using var self = AcquireSelfHandle();

            using ComPtr<IWICMetadataQueryWriter> spQueryWriter = default;

            fixed (MetadataFormat* pMetadataFormat = &metadataFormat)
            fixed (VendorID* pPreferredVendor = &preferredVendor.DangerousGetValueOrNullReference())
            {
                self.pWICImagingFactory2->CreateQueryWriter(
                    (Guid*)pMetadataFormat,
                    (Guid*)pPreferredVendor,
                    spQueryWriter.GetAddressOf()).ThrowOnError();
            }

            return ComObjectRef.CreateRef<IMetadataQueryWriter>(spQueryWriter.Get()).NotNull();
        }

        /// <summary>
        /// Creates a metadata query writer initialized with the contents of an existing query
        /// reader.
        /// </summary>
        public unsafe IMetadataQueryWriter CreateQueryWriterFromReader(
            IMetadataQueryReader queryReader,
            in VendorID? preferredVendor)
        {
            using var self = AcquireSelfHandle();

            ComPtr<IWICMetadataQueryReader> spQueryReader = default;
            try
            {
                GetIUnknown(queryReader, &spQueryReader).ThrowOnError();

                using ComPtr<IWICMetadataQueryWriter> spQueryWriter = default;

                // Only the vendor needs pinning here, because the reader is already a native
                // pointer.
                fixed (VendorID* pPreferredVendor = &preferredVendor.DangerousGetValueOrNullReference())
                {
                    self.pWICImagingFactory2->CreateQueryWriterFromReader(
                        spQueryReader.Get(),
                        (Guid*)pPreferredVendor,
                        spQueryWriter.GetAddressOf()).ThrowOnError();
                }

                return ComObjectRef.CreateRef<IMetadataQueryWriter>(spQueryWriter.Get()).NotNull();
            }
            finally
            {
                spQueryReader.Dispose();
            }
        }

        #endregion

        #region SelfHandle

        /// <summary>
        /// Starts the scope in which a method may use the raw factory pointer. It is always taken
        /// with 'using' so that Dispose runs when the scope ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new(this);
        }

        /// <summary>
        /// A ref struct stays on the stack and cannot be stored or captured, so the raw pointer it
        /// exposes cannot outlive the method that acquired it.
        /// </summary>
        protected readonly ref struct SelfHandle
        : IDisposable
        {
            private readonly WICImagingFactory self;
            /// <summary>
            /// Reads the native pointer without AddRef. It stays valid only while the wrapper is
            /// alive, which Dispose guarantees for the handle's scope.
            /// </summary>
            public unsafe IWICImagingFactory2* pWICImagingFactory2
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IWICImagingFactory2*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(WICImagingFactory self)
            {
                // Fails here, before any native call, when the wrapper has already been disposed.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until the end of the using scope. Without this, the
                // GC could collect or finalize it after its last managed use, while native code is
                // still running on the pointer taken from it.
                GC.KeepAlive(self);
            }
        }

        #endregion

        #region Static Factory Methods

        /// <summary>
        /// Wraps a pointer that is already typed as IWICImagingFactory2.
        /// </summary>
        internal static unsafe WICImagingFactory Create(IWICImagingFactory2* pObject)
        {
            return new WICImagingFactory(pObject);
        }

        /// <summary>
        /// Returns null, without throwing, when the object does not implement IWICImagingFactory2.
        /// </summary>
        internal static unsafe WICImagingFactory? TryCreate(IUnknown* pUnknown)
        {
            // QueryInterface adds a reference that this ComPtr releases when the method exits.
            // Create runs before that, while the reference is still held.
            using var spWICImagingFactory = new ComPtr<IWICImagingFactory2>();

            if (pUnknown->QueryInterface(
                    __uuidof<IWICImagingFactory2>(),
                    (void**)spWICImagingFactory.GetAddressOf()).SUCCEEDED)
            {
                return Create(spWICImagingFactory.Get());
            }

            return null;
        }

        /// <summary>
        /// Builds a WICImagingFactoryProxy that pairs the inner reference with the native factory
        /// pointer.
        /// </summary>
        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICImagingFactory2* pObject, ObjectRefProxyOptions proxyOptions)
            => new WICImagingFactoryProxy(innerRef, pObject, proxyOptions);

        /// <summary>
        /// Proxy version of TryCreate: it queries for IWICImagingFactory2 and returns null when the
        /// interface is absent.
        /// </summary>
        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            // The reference from QueryInterface is released when the method exits, after
            // CreateProxy has received the pointer.
            using var spWICImagingFactory = new ComPtr<IWICImagingFactory2>();

            if (pUnknown->QueryInterface(
                    __uuidof<IWICImagingFactory2>(),
                    (void**)spWICImagingFactory.GetAddressOf()).SUCCEEDED)
            {
                return CreateProxy(innerRef, spWICImagingFactory.Get(), proxyOptions);
            }

            return null;
        }

        #endregion

        #region IImagingFactory Implementation

        /// <summary>
        /// Explicit IImagingFactory member that forwards to the class's three-argument
        /// CreateBitmap.
        /// </summary>
        IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat)
        {
            return CreateBitmap(width, height, in pixelFormat);
        }

        /// <summary>
        /// Forwards to the public overload, which does not pass the options on.
        /// </summary>
        IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options)
        {
            return CreateBitmap(width, height, in pixelFormat, options);
        }

        /// <summary>
        /// Forwards to the public buffer-based CreateBitmap.
        /// </summary>
        unsafe IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, uint bufferSize)
        {
            return CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize);
        }

        /// <summary>
        /// Forwards to the public buffer-based overload that takes options.
        /// </summary>
        unsafe IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, uint bufferSize, BitmapAllocationOptions options)
        {
            return CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize, options);
        }

        /// <summary>
        /// Explicit IImagingFactory members from here to the end of the region forward their
        /// arguments unchanged to the public methods above, or to same-named class members.
        /// </summary>
        IBitmapSource IImagingFactory.CreateColorTransformedBitmap(IBitmapSource source, IColorContext sourceContext, IColorContext dstContext, in PixelFormat dstPixelFormat)
        {
            return CreateColorTransformedBitmap(source, sourceContext, dstContext, in dstPixelFormat);
        }

        IImagingComponentInfo IImagingFactory.CreateComponentInfo(in ImagingComponentID componentID)
        {
            return CreateComponentInfo(in componentID);
        }

        /// <summary>
        /// containerFormat and preferredVendor stay nullable all the way through, so null keeps its
        /// meaning: detect the format, or express no vendor preference.
        /// </summary>
        IBitmapDecoder IImagingFactory.CreateDecoderFromStream(Stream stream, BitmapDecodeOptions metadataOptions, in ContainerFormat? containerFormat, in VendorID? preferredVendor)
        {
            return CreateDecoderFromStream(stream, metadataOptions, in containerFormat, in preferredVendor);
        }

        IBitmapDecoderInfo IImagingFactory.CreateDecoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor)
        {
            return CreateDecoderInfo(in containerFormat, in preferredVendor);
        }

        IBitmapEncoder IImagingFactory.CreateEncoder(Stream stream, in ContainerFormat containerFormat, in VendorID? preferredVendor)
        {
            return CreateEncoder(stream, in containerFormat, in preferredVendor);
        }

        IBitmapEncoderInfo IImagingFactory.CreateEncoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor)
        {
            return CreateEncoderInfo(in containerFormat, in preferredVendor);
        }

        /// <summary>
        /// Forwards to the class's CreateFormatConvertedBitmap with the same arguments.
        /// </summary>
        IBitmapSource IImagingFactory.CreateFormatConvertedBitmap(IBitmapSource source, in PixelFormat dstFormat, BitmapDitherType dither, IPalette palette, double alphaThresholdPercent, BitmapPaletteType paletteTranslate)
        {
            return CreateFormatConvertedBitmap(source, in dstFormat, dither, palette, alphaThresholdPercent, paletteTranslate);
        }

        IMetadataQueryWriter IImagingFactory.CreateQueryWriter(in MetadataFormat metadataFormat, in VendorID? preferredVendor)
        {
            return CreateQueryWriter(in metadataFormat, in preferredVendor);
        }

        IMetadataQueryWriter IImagingFactory.CreateQueryWriterFromReader(IMetadataQueryReader queryReader, in VendorID? preferredVendor)
        {
            return CreateQueryWriterFromReader(queryReader, in preferredVendor);
        }

        #endregion

        /// <summary>
        /// Internal-interface member that forwards to the class's CreateSharedBitmap. The DPI
        /// defaults of 96 apply only when the call goes through IImagingFactoryInternal.
        /// </summary>
        unsafe IBitmap IImagingFactoryInternal.CreateSharedBitmap(object keepAlive, int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, double dpiX = 96, double dpiY = 96)
        {
            return CreateSharedBitmap(keepAlive, width, height, in pixelFormat, pBuffer, bufferStride, dpiX, dpiY);
        }
    }
}
