/*
 * Wraps an inner imaging factory and component factory. Most creation calls are forwarded to them,
 * but bitmap allocation, copying from caller memory, clipping, flip-rotation setup and scaling are
 * handled here. Scaling is dispatched by interpolation mode. Nearest neighbor uses typed per-pixel
 * scalers when it can. Linear and Fant round-trip through premultiplied 128-bit float.
 * High-quality cubic goes through CreateMagicScaler with Catmull-Rom settings. Anything else falls
 * back to the inner factory. Decoders, decoder info, frames, color contexts and pixel format info
 * from the inner factory are returned inside nested RefTrackedObject wrappers, which cache their
 * child lists lazily and free what they hold on Dispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging.Interop;
using PaintDotNet.Interop;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PhotoSauce.MagicScaler;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;

namespace PaintDotNet.Imaging;

internal sealed unsafe partial class ImagingFactoryWrapper
    : RefTrackedObject,
        IImagingFactory,
        IImagingFactoryInternal
{
    /// <summary>
    /// Process-wide slot shared by every instance; it is written only through
    /// RegisterBitmapConverterFloatToHalfFactory.
    /// </summary>
    private static IBitmapConverterFloatToHalfFactory? bitmapConverterFloatToHalfFactory;

    internal static void RegisterBitmapConverterFloatToHalfFactory(IBitmapConverterFloatToHalfFactory factory)
    {
        Validate.IsNotNull(factory);

        // Interlocked.Exchange returns the previous value atomically, so if two threads register,
        // only one of them can see null; any later registration sees a non-null previous value and
        // throws.
        if (Interlocked.Exchange(ref bitmapConverterFloatToHalfFactory, factory) is not null)
        {
            throw new InternalErrorException("double registration");
        }
    }

    /// <summary>
    /// Callback handed to PixelFormats.Invoke so a nearest-neighbor scaler can be built with TPixel
    /// bound to the concrete pixel type of a supported format.
    /// </summary>
    private readonly CreateNearestNeighborBitmapScalerFunc createNearestNeighborBitmapScalerFunc;

    /// <summary>
    /// Each owned reference is released through DisposableUtil.Free, which also receives the
    /// disposing flag, before base.Dispose runs. factoryInternal is only set to null, not freed.
    /// After this, members that dereference these fields can no longer be used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.factory, disposing);
        this.factoryInternal = null;
        DisposableUtil.Free(ref this.componentFactory, disposing);
        DisposableUtil.Free(ref this.comObjectRef, disposing);
        DisposableUtil.Free(ref this.srgbColorContext, disposing);
        DisposableUtil.Free(ref this.adobeRgbColorContext, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Inner factory that most IImagingFactory members forward to.
    /// </summary>
    private IImagingFactory? factory;
    /// <summary>
    /// Used only for CreateSharedBitmap and for CreateBufferedBitmap once a buffer exists.
    /// </summary>
    private IImagingFactoryInternal? factoryInternal;
    /// <summary>
    /// Serves metadata readers and writers, query readers and writers from blocks, encoder property
    /// bags and image encoders.
    /// </summary>
    private IImagingComponentFactory? componentFactory;
    /// <summary>
    /// Answers QueryInterface calls made on this wrapper and on nothing else here.
    /// </summary>
    private IComObjectRef? comObjectRef;
    /// <summary>
    /// Color contexts owned by this instance; they are released in Dispose.
    /// </summary>
    private IColorContext? srgbColorContext;
    private IColorContext? adobeRgbColorContext;

    /// <summary>
    /// Interface queries on this managed object are answered by the held COM object reference, not
    /// by the inner factory.
    /// </summary>
    int IComObject.QueryInterface(in Guid iid, void** ppvObject) => ((IComObject)this.comObjectRef).QueryInterface(in iid, ppvObject);

    /// <summary>
    /// Convenience overload that passes BitmapAllocationOptions.None.
    /// </summary>
    public IBitmap CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat) => this.CreateBitmap(width, height, in pixelFormat, BitmapAllocationOptions.None);

    /// <summary>
    /// Allocation goes to BitmapAllocator, not to the inner factory, so every bitmap made by these
    /// overloads comes from the same allocator.
    /// </summary>
    public IBitmap CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        BitmapAllocationOptions options) => BitmapAllocator.Allocate(width, height, in pixelFormat, options);
        
    public IBitmap CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        uint bufferSize) => this.CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize, BitmapAllocationOptions.None);
        
    /// <summary>
    /// Copies the caller's memory into a freshly allocated bitmap, so the returned bitmap does not
    /// point at pBuffer once the method returns.
    /// </summary>
    [CLSCompliant(false)]
    public IBitmap CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        BitmapAllocationOptions options)
    {
        int bitsPerPixel = pixelFormat.GetBitsPerPixel();
        // The copy works in whole bytes per row, so formats whose pixels are not a multiple of 8
        // bits are rejected. For example, a 1 bpp or 4 bpp format throws here.
        if ((bitsPerPixel & 7) != 0)
        {
            throw new UnsupportedPixelFormatException(pixelFormat.GetName());
        }

        // The minimum size is computed in 64 bits from width, height, stride and bits per pixel,
        // so large dimensions cannot wrap around before the comparison with bufferSize.
        ulong minBufferSize = BitmapUtil.GetBufferSize64(width, height, bufferStride, pixelFormat.GetBitsPerPixel());

        if (bufferSize < minBufferSize)
        {
            throw new InsufficientBufferException();
        }

        // Shifting by 3 divides by 8: 32 bpp gives 4 bytes per pixel and 24 bpp gives 3.
        int bytesPerPixel = bitsPerPixel >> 3;

        // Allocated only after both checks pass, so a rejected call allocates nothing.
        ILockedBitmap dstLockedBitmap = BitmapAllocator.Allocate(width, height, in pixelFormat, options);

        // Row width in bytes is width times bytes per pixel, and checked arithmetic throws on
        // overflow. Example: 100 pixels at 4 bytes give 400-byte rows, while bufferStride may be
        // larger than 400.
        RegionPtr<byte> srcRegion = new RegionPtr<byte>((byte*)pBuffer, new SizeInt32(checked(width * bytesPerPixel), height), bufferStride);

        if (srcRegion.BufferSize > bufferSize)
        {
            // This will never happen, as the buffer size was already checked above.
            throw new InternalErrorException();
        }

        // The destination region has the same byte size as the source but uses the allocated
        // bitmap's own stride, which can differ from bufferStride.
        RegionPtr<byte> dstRegion = new RegionPtr<byte>(dstLockedBitmap, (byte*)dstLockedBitmap.Buffer, new SizeInt32(checked(width * bytesPerPixel), height), dstLockedBitmap.BufferStride);

        srcRegion.CopyTo(dstRegion);

        // The locked bitmap is returned as the IBitmap; the caller becomes responsible for
        // disposing it.
        return dstLockedBitmap;
    }

    public IBitmapSource CreateBitmapClipper(IBitmapSource source, RectInt32 rect)
    {
        // If the source implements IBitmapSourceCreateClipper itself, that implementation is used.
        // The using releases whatever reference the cast produced.
        using var bscc = source.TryCastOrCreateRefUnsafe<IBitmapSourceCreateClipper>();

        if (bscc.Ref is not null)
        {
            return bscc.Ref.CreateClipper(rect);
        }
        else
        {
            // Sources without their own clipper fall back to the inner factory.
            return this.factory.CreateBitmapClipper(source, rect);
        }
    }

    public IBitmapSource CreateBitmapFlipRotator(IBitmapSource source, BitmapTransformOptions options)
    {
        using var bitmap = source.TryCastOrCreateRefUnsafe<IBitmap>();
        // A source that is an IBitmap is first wrapped in a clipper covering its full size, so the
        // inner flip-rotator is handed the clipper rather than the bitmap object. Other sources go
        // straight to the inner factory.
        if (bitmap.HasRef)
        {
            // The rectangle spans the whole source, so no pixels are dropped; the clipper only
            // changes which object the flip-rotator sees.
            using var clipper = this.factory.CreateBitmapClipper(source, new RectInt32(0, 0, source.Size));
            return this.factory.CreateBitmapFlipRotator(clipper, options);
        }
        else
        {
            return this.factory.CreateBitmapFlipRotator(source, options);
        }
    }

    /// <summary>
    /// Handle-based creation is forwarded to the inner factory unchanged.
    /// </summary>
    public IBitmap CreateBitmapFromHBitmap(
        [CLSCompliant(false)] nint hBitmap,
        [CLSCompliant(false)] nint hPalette,
        BitmapAlphaChannelOption option)
    {
        return this.factory.CreateBitmapFromHBitmap(hBitmap, hPalette, option);
    }
    public IBitmap CreateBitmapFromHIcon([CLSCompliant(false)] nint hIcon) => this.factory.CreateBitmapFromHIcon(hIcon);

    public IBitmapSource CreateBitmapScaler(
        IBitmapSource source,
        int dstWidth,
        int dstHeight,
        BitmapInterpolationMode mode)
    {
        // The default gamma mode of the source format is passed to the linear, cubic and Fant
        // paths. These paths are given no color profile.
        var gammaMode = source.PixelFormat.GetDefaultGammaMode();

        switch (mode)
        {
            case BitmapInterpolationMode.NearestNeighbor:
                return this.CreateNearestNeighborBitmapScaler(source, dstWidth, dstHeight);

            case BitmapInterpolationMode.Linear:
                return this.CreateLinearBitmapScaler(source, dstWidth, dstHeight, colorProfile: null, gammaMode);

            case BitmapInterpolationMode.HighQualityCubic:
                return this.CreateHighQualityCubicBitmapScaler(source, dstWidth, dstHeight, colorProfile: null, gammaMode);

            case BitmapInterpolationMode.Fant:
                return this.CreateFantBitmapScaler(source, dstWidth, dstHeight, colorProfile: null, gammaMode);

            default:
                // Modes not handled here go to the inner factory's scaler.
                return this.factory.CreateBitmapScaler(source, dstWidth, dstHeight, mode);
        }
    }

    /// <summary>
    /// Tries three routes in order: the typed PixelFormats dispatch for supported formats, then a
    /// same-size pixel type chosen by bits per pixel, then the inner factory.
    /// </summary>
    private IBitmapSource CreateNearestNeighborBitmapScaler(IBitmapSource source, int dstWidth, int dstHeight)
    {
        PixelFormat pixelFormat = source.PixelFormat;

        if (PixelFormats.IsSupported(pixelFormat))
        {
            // The arguments are packed into a tuple so they can travel through the generic Invoke
            // as a single in parameter.
            var context = (source, dstWidth, dstHeight);
            return PixelFormats.Invoke<(IBitmapSource, int, int), IBitmapSource>(this.createNearestNeighborBitmapScalerFunc, in pixelFormat, in context);
        }

        using var pixelFormatInfo = PixelFormatInfo.GetRef(source.PixelFormat);

        int bpp = pixelFormatInfo.Ref.BitsPerPixel;

        // Formats that are not byte-aligned, such as 1 or 4 bpp, cannot be moved as whole typed
        // pixels, so they go to the inner factory.
        if (bpp % 8 != 0)
        {
            return this.factory.CreateBitmapScaler(source, dstWidth, dstHeight, BitmapInterpolationMode.NearestNeighbor);
        }

        // The pixel type is chosen only by size, because nearest neighbor copies whole pixels
        // without reading channels. For example, any 32 bpp format is scaled as ColorBgra32 and
        // cast back to its own format afterwards. Sizes not listed, such as 40 bpp, use the inner
        // factory.
        return bpp switch
        {
            8 => CreateTypedNearestNeighborBitmapScaler<ColorAlpha8>(source, dstWidth, dstHeight),
            16 => CreateTypedNearestNeighborBitmapScaler<ColorGray16Half>(source, dstWidth, dstHeight),
            24 => CreateTypedNearestNeighborBitmapScaler<ColorBgr24>(source, dstWidth, dstHeight),
            32 => CreateTypedNearestNeighborBitmapScaler<ColorBgra32>(source, dstWidth, dstHeight),
            48 => CreateTypedNearestNeighborBitmapScaler<ColorBgr48>(source, dstWidth, dstHeight),
            64 => CreateTypedNearestNeighborBitmapScaler<ColorRgba64>(source, dstWidth, dstHeight),
            96 => CreateTypedNearestNeighborBitmapScaler<ColorRgb96Float>(source, dstWidth, dstHeight),
            128 => CreateTypedNearestNeighborBitmapScaler<ColorRgba128Float>(source, dstWidth, dstHeight),
            _ => this.factory.CreateBitmapScaler(source, dstWidth, dstHeight, BitmapInterpolationMode.NearestNeighbor)
        };
    }

    /// <summary>
    /// Converts the source to premultiplied RGBA 128-bit float, scales it with the low-quality
    /// linear scaler, and converts back. The two intermediates are disposed when the method
    /// returns.
    /// </summary>
    private IBitmapSource CreateLinearBitmapScaler(
        IBitmapSource source,
        int dstWidth,
        int dstHeight,
        IColorProfile? colorProfile,
        GammaMode gammaMode)
    {
        using var prgba128FloatSource = this.ConvertBitmapToPrgba128Float(source, colorProfile, gammaMode);
        using var lqScaler = new LinearLowQualityScalerPrgba128Float(prgba128FloatSource, new(dstWidth, dstHeight));
        // Converting back to source.PixelFormat gives the caller the same pixel format it passed
        // in.
        return this.ConvertBitmapFromPrgba128Float(lqScaler, source.PixelFormat, colorProfile, gammaMode);
    }

    private IBitmapSource CreateHighQualityCubicBitmapScaler(
        IBitmapSource source,
        int dstWidth,
        int dstHeight,
        IColorProfile? colorProfile,
        GammaMode gammaMode)
    {
        // High-quality cubic is done by CreateMagicScaler using the Catmull-Rom interpolation
        // settings.
        return this.CreateMagicScaler(
            source,
            new SizeInt32(dstWidth, dstHeight),
            InterpolationSettings.CatmullRom,
            colorProfile,
            gammaMode);
    }

    private IBitmapSource CreateFantBitmapScaler(
        IBitmapSource source,
        int dstWidth,
        int dstHeight,
        IColorProfile? colorProfile,
        GammaMode gammaMode)
    {
        // Same float round trip as the linear path, but the scaling step is the three-argument
        // CreateFantBitmapScaler overload applied to the float source.
        using var prgba128FloatSource = this.ConvertBitmapToPrgba128Float(source, colorProfile, gammaMode);
        using var fantScaler = this.CreateFantBitmapScaler(prgba128FloatSource, dstWidth, dstHeight);
        return this.ConvertBitmapFromPrgba128Float(fantScaler, source.PixelFormat, colorProfile, gammaMode);
    }

    /// <summary>
    /// The inner factory's color context is wrapped, so color contexts from this factory and from
    /// decoders all come through ColorContextWrapper.
    /// </summary>
    public IColorContext CreateColorContext(scoped ReadOnlySpan<byte> profileBytes) => ColorContextWrapper.Create(this.factory.CreateColorContext(profileBytes));

    public IEnumerable<IImagingComponentInfo> CreateComponentEnumerator(
        ImagingComponentType componentTypes,
        ImagingComponentEnumerateOptions options = ImagingComponentEnumerateOptions.None)
    {
        // The inner enumerable is requested right away, but each item is wrapped only as the
        // result is enumerated.
        var enumerable = this.factory.CreateComponentEnumerator(componentTypes, options);
        return this.CreateComponentEnumerator(enumerable);
    }

    /// <summary>
    /// This is a lazy iterator, so nothing runs until the caller starts enumerating. Each item is
    /// yielded wrapped, and the wrapper takes over the reference to the item.
    /// </summary>
    private IEnumerable<IImagingComponentInfo> CreateComponentEnumerator(IEnumerable<IImagingComponentInfo> enumerable)
    {
        foreach (var imagingComponentInfo in enumerable)
        {
            // The item is put into a RefHandle, and WrapComponentInfo then either disposes that
            // handle or detaches it into the returned object.
            yield return WrapComponentInfo(RefHandle.Create(imagingComponentInfo, true));
        }
    }

    public IImagingComponentInfo CreateComponentInfo(in ImagingComponentID componentID)
    {
        // Same wrapping as the enumerator, applied to a single component.
        var componentInfo = RefHandle.Create(this.factory.CreateComponentInfo(in componentID), true);
        return WrapComponentInfo(componentInfo);
    }

    /// <summary>
    /// Checks for pixel format info first and then for decoder info, wrapping whichever matches.
    /// Any other component kind is returned unwrapped.
    /// </summary>
    private static IImagingComponentInfo WrapComponentInfo(RefHandle<IImagingComponentInfo> componentInfo)
    {
        using var pixelFormatInfo = componentInfo.Ref.TryCastOrCreateRef<IPixelFormatInfo>();
        if (pixelFormatInfo.HasRef)
        {
            // The original handle is disposed only when the cast produced a separate reference.
            // Otherwise it is left alone, because the wrapper below is built on that same object.
            if (pixelFormatInfo.OwnsRef)
            {
                componentInfo.Dispose();
            }

            return new PixelFormatInfoWrapper(pixelFormatInfo.Ref);
        }

        using var bitmapDecoderInfo = componentInfo.Ref.TryCastOrCreateRef<IBitmapDecoderInfo>();
        if (bitmapDecoderInfo.HasRef)
        {
            if (bitmapDecoderInfo.OwnsRef)
            {
                componentInfo.Dispose();
            }

            return new BitmapDecoderInfoWrapper(bitmapDecoderInfo.Ref);
        }

        // Neither specialized interface matched, so the caller receives the component's reference
        // itself without a wrapper.
        return componentInfo.DetachOrCreateRef();
    }

    public IBitmapDecoder CreateDecoderFromStream(
        Stream stream,
        BitmapDecodeOptions metadataOptions = BitmapDecodeOptions.None,
        in ContainerFormat? containerFormat = default,
        in VendorID? preferredVendor = default)
    {
        // The decoder from the inner factory is wrapped so that its frames, color contexts and
        // decoder info are wrapped as they are accessed.
        using var inner = this.factory.CreateDecoderFromStream(
            stream,
            metadataOptions,
            in containerFormat,
            in preferredVendor);

        return new BitmapDecoderWrapper(inner);
    }

    public IBitmapDecoderInfo CreateDecoderInfo(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor = default)
    {
        // Decoder info is wrapped the same way, so CreateInstance on it also yields a wrapped
        // decoder.
        using var inner = this.factory.CreateDecoderInfo(in containerFormat, in preferredVendor);
        return new BitmapDecoderInfoWrapper(inner);
    }

    /// <summary>
    /// Encoders and encoder info are forwarded without wrapping.
    /// </summary>
    public IBitmapEncoder CreateEncoder(
        Stream stream,
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor = default) => this.factory.CreateEncoder(stream, in containerFormat, in preferredVendor);

    public IBitmapEncoderInfo CreateEncoderInfo(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor = default) => this.factory.CreateEncoderInfo(in containerFormat, in preferredVendor);

    /// <summary>
    /// Property bags come from the component factory, not the inner imaging factory.
    /// </summary>
    public IPropertyBag2 CreateEncoderPropertyBag() => this.componentFactory.CreateEncoderPropertyBag();

    public IFastMetadataEncoder CreateFastMetadataEncoderFromDecoder(IBitmapDecoder decoder) => this.factory.CreateFastMetadataEncoderFromDecoder(decoder);

    public IFastMetadataEncoder CreateFastMetadataEncoderFromFrameDecode(IBitmapFrameDecode frameDecode) => this.factory.CreateFastMetadataEncoderFromFrameDecode(frameDecode);

    /// <summary>
    /// The component factory is cast to IImagingFactory to reach CreateImageEncoder.
    /// </summary>
    public IImageEncoder CreateImageEncoder(IDevice device) => ((IImagingFactory)this.componentFactory).CreateImageEncoder(device);

    /// <summary>
    /// Metadata readers and writers here, and the block-based query reader and writer below, are
    /// all created by the component factory.
    /// </summary>
    public IMetadataReader CreateMetadataReader(
        Stream stream,
        in MetadataFormat metadataFormat,
        in VendorID? vendor = default,
        MetadataCreationOptions options = MetadataCreationOptions.None) => this.componentFactory.CreateMetadataReader(
            stream,
            in metadataFormat,
            in vendor,
            options);

    public IMetadataReader CreateMetadataReaderFromContainer(
        Stream stream,
        in ContainerFormat containerFormat,
        in VendorID? vendor = default,
        MetadataCreationOptions options = MetadataCreationOptions.None) => this.componentFactory.CreateMetadataReaderFromContainer(
            stream,
            in containerFormat,
            in vendor,
            options);

    public IMetadataWriter CreateMetadataWriter(
        in MetadataFormat metadataFormat,
        in VendorID? vendor = default,
        MetadataCreationOptions options = MetadataCreationOptions.None) => this.componentFactory.CreateMetadataWriter(
            in metadataFormat,
            in vendor,
            options);

    public IMetadataWriter CreateMetadataWriterFromReader(
        IMetadataReader reader,
        in VendorID? vendor = default) => this.componentFactory.CreateMetadataWriterFromReader(
            reader,
            in vendor);

    /// <summary>
    /// The palette members are plain forwards to the inner factory.
    /// </summary>
    public IPalette ClonePalette(IPalette palette)
    {
        return this.factory.ClonePalette(palette);
    }

    public IPalette CreatePalette(ReadOnlySpan<ColorBgra32> colors)
    {
        return this.factory.CreatePalette(colors);
    }

    public IPalette CreatePalette(BitmapPaletteType paletteType, bool addTransparentColor)
    {
        return this.factory.CreatePalette(paletteType, addTransparentColor);
    }

    public IPalette CreatePaletteFromBitmap(IBitmapSource bitmap, int colorCount, bool addTransparentColor)
    {
        return this.factory.CreatePaletteFromBitmap(bitmap, colorCount, addTransparentColor);
    }

    public IMetadataQueryReader CreateQueryReaderFromBlockReader(
        IMetadataBlockReader blockReader) => this.componentFactory.CreateQueryReaderFromBlockReader(blockReader);

    /// <summary>
    /// Query writers built from a metadata format or from a query reader use the inner factory,
    /// while the block-writer variant uses the component factory.
    /// </summary>
    public IMetadataQueryWriter CreateQueryWriter(
        in MetadataFormat metadataFormat,
        in VendorID? preferredVendor = default)
    {
        return this.factory.CreateQueryWriter(
            in metadataFormat,
            in preferredVendor);
    }

    public IMetadataQueryWriter CreateQueryWriterFromBlockWriter(
        IMetadataBlockWriter blockWriter) => this.componentFactory.CreateQueryWriterFromBlockWriter(blockWriter);

    public IMetadataQueryWriter CreateQueryWriterFromReader(
        IMetadataQueryReader queryReader,
        in VendorID? preferredVendor = default) => this.factory.CreateQueryWriterFromReader(queryReader, in preferredVendor);

    /// <summary>
    /// Unlike the copying CreateBitmap overload, this passes pBuffer straight to the internal
    /// factory together with keepAlive. Resolution defaults to 96 DPI on both axes.
    /// </summary>
    [CLSCompliant(false)]
    public IBitmap CreateSharedBitmap(
        object keepAlive,
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        double dpiX = 96.0,
        double dpiY = 96.0) => this.factoryInternal.CreateSharedBitmap(keepAlive, width, height, in pixelFormat, pBuffer, bufferStride, dpiX, dpiY);

    [return: NotNullIfNotNull(nameof(source))]
    public IBitmapSource? CreateBufferedBitmap(
        IBitmapSource? source,
        IBitmap? buffer,
        int maxBufferHeightLog2)
    {
        // The buffer height is 2 raised to this value, capped at the source height. Example: a
        // 1000-row source with 6 gives 64 rows, while a 40-row source with 6 gives 40 rows.
        Validate.IsNotNegative(maxBufferHeightLog2);

        if (buffer is null)
        {
            var bufferHeight = int.Min(source.Size.Height, 1 << maxBufferHeightLog2);
            // The buffer is a pooled allocation as wide as the source. Recursing with it takes the
            // else branch, and the using releases this method's reference after that call returns.
            using var newBuffer = CreateBitmap(source.Size.Width, bufferHeight, source.PixelFormat, BitmapAllocationOptions.Pooled);
            return this.CreateBufferedBitmap(source, newBuffer, maxBufferHeightLog2);
        }
        else
        {
            // Once a buffer exists, the buffered bitmap itself is built by the internal factory.
            return this.factoryInternal.CreateBufferedBitmap(source, buffer, maxBufferHeightLog2);
        }
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }

    /// <summary>
    /// The explicit interface implementations below forward to the same-named public members of
    /// this class, so each interface path reaches the same logic.
    /// </summary>
    IMetadataReader IImagingComponentFactory.CreateMetadataReader(
        Stream stream,
        in MetadataFormat metadataFormat,
        in VendorID? vendor,
        MetadataCreationOptions options) => this.CreateMetadataReader(
            stream,
            in metadataFormat,
            in vendor,
            options);

    IMetadataReader IImagingComponentFactory.CreateMetadataReaderFromContainer(
        Stream stream,
        in ContainerFormat containerFormat,
        in VendorID? vendor,
        MetadataCreationOptions options) => this.CreateMetadataReaderFromContainer(
            stream,
            in containerFormat,
            in vendor,
            options);

    IMetadataWriter IImagingComponentFactory.CreateMetadataWriter(
        in MetadataFormat metadataFormat,
        in VendorID? vendor,
        MetadataCreationOptions options) => this.CreateMetadataWriter(
            in metadataFormat,
            in vendor,
            options);

    IMetadataWriter IImagingComponentFactory.CreateMetadataWriterFromReader(
        IMetadataReader reader,
        in VendorID? vendor) => this.CreateMetadataWriterFromReader(
            reader,
            in vendor);

    IBitmap IImagingFactory.CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat) => this.CreateBitmap(
            width,
            height,
            in pixelFormat);

    IBitmap IImagingFactory.CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        BitmapAllocationOptions options) => this.CreateBitmap(
            width,
            height,
            in pixelFormat,
            options);

    [CLSCompliant(false)]
    IBitmap IImagingFactory.CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        uint bufferSize) => this.CreateBitmap(
            width,
            height,
            in pixelFormat,
            pBuffer,
            bufferStride,
            bufferSize);

    [CLSCompliant(false)]
    IBitmap IImagingFactory.CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        BitmapAllocationOptions options) => this.CreateBitmap(
            width,
            height,
            in pixelFormat,
            pBuffer,
            bufferStride,
            bufferSize,
            options);

    IBitmapSource IImagingFactory.CreateColorTransformedBitmap(
        IBitmapSource source,
        IColorContext sourceContext,
        IColorContext dstContext,
        in PixelFormat dstPixelFormat) => this.CreateColorTransformedBitmap(
            source,
            sourceContext,
            dstContext,
            dstPixelFormat);

    IImagingComponentInfo IImagingFactory.CreateComponentInfo(in ImagingComponentID componentID) => this.CreateComponentInfo(
        in componentID);

    IBitmapDecoder IImagingFactory.CreateDecoderFromStream(
        Stream stream,
        BitmapDecodeOptions metadataOptions,
        in ContainerFormat? containerFormat,
        in VendorID? preferredVendor) => this.CreateDecoderFromStream(
            stream,
            metadataOptions,
            in containerFormat,
            in preferredVendor);

    IBitmapDecoderInfo IImagingFactory.CreateDecoderInfo(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor) => this.CreateDecoderInfo(
            in containerFormat,
            in preferredVendor);

    IBitmapEncoder IImagingFactory.CreateEncoder(
        Stream stream,
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor) => this.CreateEncoder(stream, in containerFormat, in preferredVendor);

    IBitmapEncoderInfo IImagingFactory.CreateEncoderInfo(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor) => this.CreateEncoderInfo(in containerFormat, in preferredVendor);

    IBitmapSource IImagingFactory.CreateFormatConvertedBitmap(
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette? palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate) => this.CreateFormatConvertedBitmap(
            source,
            dstFormat,
            dither,
            palette,
            alphaThresholdPercent,
            paletteTranslate);

    IMetadataQueryWriter IImagingFactory.CreateQueryWriter(
        in MetadataFormat metadataFormat,
        in VendorID? preferredVendor) => this.CreateQueryWriter(in metadataFormat, in preferredVendor);

    IMetadataQueryWriter IImagingFactory.CreateQueryWriterFromReader(
        IMetadataQueryReader queryReader,
        in VendorID? preferredVendor) => this.CreateQueryWriterFromReader(
            queryReader,
            in preferredVendor);

    [CLSCompliant(false)]
    IBitmap IImagingFactoryInternal.CreateSharedBitmap(
        object keepAlive,
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        double dpiX,
        double dpiY) => this.CreateSharedBitmap(
            keepAlive,
            width,
            height,
            in pixelFormat,
            pBuffer,
            bufferStride,
            dpiX,
            dpiY);

    /// <summary>
    /// Reinterprets the source as TPixel, scales it, and casts the scaler back to the source's
    /// pixel format, so a same-size type can stand in for any format of that bit depth. Both
    /// intermediate references are disposed on return.
    /// </summary>
    internal static IBitmapSource CreateTypedNearestNeighborBitmapScaler<TPixel>(
        IBitmapSource source,
        int dstWidth,
        int dstHeight)
        where TPixel : unmanaged, INaturalPixelInfo<TPixel>
    {
        using IBitmapSource<TPixel> typedSource = source.Cast<TPixel>();
        using IBitmapSource<TPixel> scaler = new NearestNeighborScaler<TPixel>(typedSource, dstWidth, dstHeight);
        // Casting back means callers see the original format instead of TPixel.
        return scaler.Cast(source.PixelFormat);
    }

    /// <summary>
    /// Exposes an inner decoder info. Every property forwards to it, and CreateInstance wraps the
    /// decoder it returns.
    /// </summary>
    private sealed class BitmapDecoderInfoWrapper(IBitmapDecoderInfo inner)
        : RefTrackedObject,
          IBitmapDecoderInfo
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.bitmapDecoderInfo, disposing);
            DisposableUtil.Free(ref this.comObjectRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// The primary-constructor parameter is stored in a field so Dispose can free it and leave
        /// it null.
        /// </summary>
        private IBitmapDecoderInfo? bitmapDecoderInfo = inner;
        private IComObjectRef? comObjectRef;

        unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject) => ((IComObject)this.comObjectRef).QueryInterface(in iid, ppvObject);

        public IReadOnlyList<BitmapPattern> Patterns => this.bitmapDecoderInfo.Patterns;

        public bool SupportsAnimation => this.bitmapDecoderInfo.SupportsAnimation;

        public bool SupportsChromaKey => this.bitmapDecoderInfo.SupportsChromaKey;

        public bool SupportsLossless => this.bitmapDecoderInfo.SupportsLossless;

        public bool SupportsMultiframe => this.bitmapDecoderInfo.SupportsMultiframe;

        public string ColorManagementVersion => this.bitmapDecoderInfo.ColorManagementVersion;

        public ContainerFormat ContainerFormat => this.bitmapDecoderInfo.ContainerFormat;

        public string DeviceManufacturer => this.bitmapDecoderInfo.DeviceManufacturer;

        public IReadOnlyList<string> DeviceModels => this.bitmapDecoderInfo.DeviceModels;

        public IReadOnlyList<string> FileExtensions => this.bitmapDecoderInfo.FileExtensions;

        public IReadOnlyList<string> MimeTypes => this.bitmapDecoderInfo.MimeTypes;

        public IReadOnlyList<PixelFormat> PixelFormats => this.bitmapDecoderInfo.PixelFormats;

        public string Author => this.bitmapDecoderInfo.Author;

        public ImagingComponentID ComponentID => this.bitmapDecoderInfo.ComponentID;

        public ImagingComponentType ComponentType => this.bitmapDecoderInfo.ComponentType;

        public string FriendlyName => this.bitmapDecoderInfo.FriendlyName;

        public ImagingComponentSigning SigningStatus => this.bitmapDecoderInfo.SigningStatus;

        public string SpecificationVersion => this.bitmapDecoderInfo.SpecificationVersion;

        public VendorID Vendor => this.bitmapDecoderInfo.Vendor;

        public string Version => this.bitmapDecoderInfo.Version;

        /// <summary>
        /// Decoders made from decoder info get the same wrapper as those from
        /// CreateDecoderFromStream.
        /// </summary>
        public IBitmapDecoder CreateInstance(Stream stream, BitmapDecodeOptions cacheOptions = BitmapDecodeOptions.None)
        {
            using var inner = this.bitmapDecoderInfo.CreateInstance(stream, cacheOptions);
            return new BitmapDecoderWrapper(inner);
        }

        public bool MatchesPattern(Stream stream) => this.bitmapDecoderInfo.MatchesPattern(stream);

        public BitmapDecoderCapabilities QueryCapability(Stream stream) => this.bitmapDecoderInfo.QueryCapability(stream);
        public bool MatchesMimeType(string mimeType) => this.bitmapDecoderInfo.MatchesMimeType(mimeType);

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    /// <summary>
    /// Wraps a decoder. Color contexts, frames and decoder info are wrapped on first access and
    /// cached, so repeated reads return the same objects.
    /// </summary>
    private sealed class BitmapDecoderWrapper(IBitmapDecoder inner)
        : RefTrackedObject,
          IBitmapDecoder
    {
        /// <summary>
        /// Dispose also frees the cached wrapper lists and the cached decoder info wrapper, not
        /// just the inner decoder.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.bitmapDecoder, disposing);
            DisposableUtil.Free(ref this.bitmapDecoderInfo, disposing);
            DisposableUtil.Free(ref this.comObjectRef, disposing);
            DisposableUtil.Free(ref this.colorContexts, disposing);
            DisposableUtil.Free(ref this.frames, disposing);
            base.Dispose(disposing);
        }

        private IBitmapDecoder? bitmapDecoder = inner;
        private BitmapDecoderInfoWrapper? bitmapDecoderInfo;
        private IComObjectRef? comObjectRef;
        private ReadOnlyObjectRefSelectorList<IColorContext, IColorContext>? colorContexts;
        private ReadOnlyObjectRefSelectorList<IBitmapFrameDecode, IBitmapFrameDecode>? frames;

        unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject) => ((IComObject)this.comObjectRef).QueryInterface(in iid, ppvObject);

        public ContainerFormat ContainerFormat => this.bitmapDecoder.ContainerFormat;

        /// <summary>
        /// The selector list is created on first access and stored; later reads return the same
        /// list.
        /// </summary>
        public IReadOnlyList<IColorContext> ColorContexts => this.colorContexts ??= this.CreateColorContextsSelector();

        private ReadOnlyObjectRefSelectorList<IColorContext, IColorContext> CreateColorContextsSelector()
        {
            // Each inner color context is mapped through ColorContextWrapper.Create as the list
            // supplies it.
            return new(this.bitmapDecoder.ColorContexts, cc => ColorContextWrapper.Create(cc));
        }

        /// <summary>
        /// The decoder info wrapper is created once and is freed with this decoder.
        /// </summary>
        public IBitmapDecoderInfo DecoderInfo => this.bitmapDecoderInfo ??= new BitmapDecoderInfoWrapper(this.bitmapDecoder.DecoderInfo);

        public IReadOnlyList<IBitmapFrameDecode> Frames => this.frames ??= this.CreateFramesSelector();

        private ReadOnlyObjectRefSelectorList<IBitmapFrameDecode, IBitmapFrameDecode> CreateFramesSelector()
        {
            // Each inner frame is exposed as a BitmapFrameDecodeWrapper, so frame color contexts
            // are wrapped too.
            return new(this.bitmapDecoder.Frames, bfd => new BitmapFrameDecodeWrapper(bfd));
        }

        /// <summary>
        /// Metadata, palette, preview and thumbnail are returned from the inner decoder without
        /// wrapping.
        /// </summary>
        public IMetadataQueryReader Metadata => this.bitmapDecoder.Metadata;

        public IPalette Palette => this.bitmapDecoder.Palette;

        public IBitmapSource? Preview => this.bitmapDecoder.Preview;

        public IBitmapSource? Thumbnail => this.bitmapDecoder.Thumbnail;

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    /// <summary>
    /// Wraps a frame so that its color contexts are wrapped. Pixel access and metadata forward to
    /// the inner frame.
    /// </summary>
    private sealed class BitmapFrameDecodeWrapper(IBitmapFrameDecode inner)
        : RefTrackedObject,
          IBitmapFrameDecode
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.bitmapFrameDecode, disposing);
            DisposableUtil.Free(ref this.comObjectRef, disposing);
            DisposableUtil.Free(ref this.colorContexts, disposing);
            base.Dispose(disposing);
        }

        private IBitmapFrameDecode? bitmapFrameDecode = inner;
        private IComObjectRef? comObjectRef;
        private ReadOnlyObjectRefSelectorList<IColorContext, IColorContext>? colorContexts;

        unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject) => ((IComObject)this.comObjectRef).QueryInterface(in iid, ppvObject);

        /// <summary>
        /// Built once on first access and freed in Dispose, like the decoder's list.
        /// </summary>
        public IReadOnlyList<IColorContext> ColorContexts => this.colorContexts ??= this.CreateColorContextsSelector();

        private ReadOnlyObjectRefSelectorList<IColorContext, IColorContext> CreateColorContextsSelector()
        {
            return new(this.bitmapFrameDecode.ColorContexts, cc => ColorContextWrapper.Create(cc));
        }

        public IMetadataQueryReader Metadata => this.bitmapFrameDecode.Metadata;

        public IBitmapSource? Thumbnail => this.bitmapFrameDecode.Thumbnail;

        // delegate to bitmapFrameDecode for implementations of the "base" IBitmapSource
        public SizeInt32 Size => ((IBitmapSource)this.bitmapFrameDecode).Size;
        public Vector2Double Resolution => ((IBitmapSource)this.bitmapFrameDecode).Resolution;
        public PixelFormat PixelFormat => ((IBitmapSource)this.bitmapFrameDecode).PixelFormat;
        public void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => ((IBitmapSource)this.bitmapFrameDecode).CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        public IPalette GetPalette() => ((IBitmapSource)this.bitmapFrameDecode).GetPalette();

        void IInternalImpl.InternalImplementationOnly()
        {
        }

        /// <summary>
        /// The explicit IBitmapSource.CopyPixels routes to the public method, so both call paths
        /// behave the same.
        /// </summary>
        void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);

        /// <summary>
        /// Exposes the frame wrapper as a typed IBitmapSource&lt;TPixel&gt;; every member forwards
        /// to InnerRef without converting pixels.
        /// </summary>
        private sealed class BitmapSourceProxy<TPixel>
            : ObjectRefProxy<BitmapFrameDecodeWrapper>,
              IBitmapSource<TPixel>
            where TPixel : unmanaged, INaturalPixelInfo
        {
            public SizeInt32 Size => this.InnerRef.Size;
            public Vector2Double Resolution => this.InnerRef.Resolution;
            public PixelFormat PixelFormat => this.InnerRef.PixelFormat;
            public void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => this.InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
            public IPalette GetPalette() => this.InnerRef.GetPalette();

            void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }

    private sealed partial class ColorContextWrapper : RefTrackedObject, IColorContext
    {
        /// <summary>
        /// If the given context already has a ColorContextWrapper innermost, the new wrapper is
        /// built on that wrapper's inner context, so wrappers do not nest.
        /// </summary>
        public static IColorContext Create(IColorContext colorContext)
        {
            if (colorContext.GetInnermostRef() is ColorContextWrapper ccw)
            {
                return new ColorContextWrapper(ccw.colorContext);
            }
            else
            {
                return new ColorContextWrapper(colorContext);
            }
        }

        /// <summary>
        /// The cached profile bytes are dropped along with the owned references.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.colorContext, disposing);
            DisposableUtil.Free(ref this.comObjectRef, disposing);
            this.profileBytes = null;
            base.Dispose(disposing);
        }

        private IColorContext? colorContext;
        private IComObjectRef? comObjectRef;

        /// <summary>
        /// When set, GetProfileBytes returns this cache instead of asking the inner context.
        /// </summary>
        private ReadOnlyMemory<byte>? profileBytes;
        /// <summary>
        /// When it has a value, ProfileBytesBigHash returns it instead of asking the inner context.
        /// </summary>
        private readonly ColorProfileBigHash? profileBytesBigHash;

        unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject) => ((IComObject)this.comObjectRef).QueryInterface(in iid, ppvObject);

        public ColorContextType Type => this.colorContext.Type;

        public ExifColorSpace ExifColorSpace => this.colorContext.ExifColorSpace;

        /// <summary>
        /// Equality and hashing are delegated to the inner color context, so a wrapper compares the
        /// same way its inner context does.
        /// </summary>
        public override bool Equals(object? obj) => EquatableUtil.Equals<IColorContext, object>(this, obj);

        public override int GetHashCode() => this.colorContext.GetHashCode();

        public bool Equals(IColorContext? other) => this.colorContext.Equals(other);

        /// <summary>
        /// HasValue is checked explicitly so that an empty cached value still counts as cached.
        /// </summary>
        public ReadOnlyMemory<byte> GetProfileBytes() => this.profileBytes.HasValue ? this.profileBytes.GetValueOrDefault() : this.colorContext.GetProfileBytes();

        public ColorProfileBigHash? ProfileBytesBigHash => this.profileBytesBigHash.HasValue ? this.profileBytesBigHash : this.colorContext.ProfileBytesBigHash;

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    /// <summary>
    /// The generic callback run by PixelFormats.Invoke for supported formats. TPixel is the
    /// concrete pixel type of the source format.
    /// </summary>
    private sealed class CreateNearestNeighborBitmapScalerFunc : IPixelFormatFunc<(IBitmapSource source, int dstWidth, int dstHeight), IBitmapSource>
    {
        public IBitmapSource Invoke<TPixel>(in (IBitmapSource source, int dstWidth, int dstHeight) context)
            where TPixel : unmanaged, INaturalPixelInfo<TPixel>
        {
            // CreateRefOrFormatConverter yields a TPixel view of the source, converting if needed.
            // The scaler's output is in TPixel's format.
            using var source = context.source.CreateRefOrFormatConverter<TPixel>();
            return new NearestNeighborScaler<TPixel>(source, new(context.dstWidth, context.dstHeight));
        }
    }

    private sealed partial class PixelFormatInfoWrapper
        : RefTrackedObject,
          IPixelFormatInfo
    {
        /// <summary>
        /// Takes ownership of inner; Dispose frees it.
        /// </summary>
        public PixelFormatInfoWrapper(IPixelFormatInfo inner)
        {
            this.pixelFormatInfo = inner;
        }

        /// <summary>
        /// Frees the inner info, the COM reference and any color context created lazily.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.pixelFormatInfo, disposing);
            DisposableUtil.Free(ref this.comObjectRef, disposing);
            DisposableUtil.Free(ref this.colorContext, disposing);
            base.Dispose(disposing);
        }

        private IPixelFormatInfo? pixelFormatInfo;
        private IComObjectRef? comObjectRef;
        private IColorContext? colorContext;

        unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject) => ((IComObject)this.comObjectRef).QueryInterface(in iid, ppvObject);

        public PixelFormatNumericRepresentation NumericRepresentation => this.pixelFormatInfo.NumericRepresentation;

        public bool SupportsTransparency => this.pixelFormatInfo.SupportsTransparency;

        public int BitsPerPixel => this.pixelFormatInfo.BitsPerPixel;

        public int ChannelCount => this.pixelFormatInfo.ChannelCount;

        public IReadOnlyList<IReadOnlyList<byte>> ChannelMasks => this.pixelFormatInfo.ChannelMasks;

        /// <summary>
        /// Created on first access, cached, and freed in Dispose.
        /// </summary>
        public IColorContext ColorContext => this.colorContext ??= this.CreateColorContext();

        public PixelFormat PixelFormat => this.pixelFormatInfo.PixelFormat;

        // delegate to pixelFormatInfo for IImagingComponentInfo
        public string Author => ((IImagingComponentInfo)this.pixelFormatInfo).Author;
        public ImagingComponentID ComponentID => ((IImagingComponentInfo)this.pixelFormatInfo).ComponentID;
        public ImagingComponentType ComponentType => ((IImagingComponentInfo)this.pixelFormatInfo).ComponentType;
        public string FriendlyName => ((IImagingComponentInfo)this.pixelFormatInfo).FriendlyName;
        public ImagingComponentSigning SigningStatus => ((IImagingComponentInfo)this.pixelFormatInfo).SigningStatus;
        public string SpecificationVersion => ((IImagingComponentInfo)this.pixelFormatInfo).SpecificationVersion;
        public VendorID Vendor => ((IImagingComponentInfo)this.pixelFormatInfo).Vendor;
        public string Version => ((IImagingComponentInfo)this.pixelFormatInfo).Version;

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
