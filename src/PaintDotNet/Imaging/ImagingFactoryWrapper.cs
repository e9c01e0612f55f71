/*
 * Forwards each call of the imaging factory interface to an inner factory of the same interface
 * held by the base wrapper, and returns results exactly as the inner factory produces them. The
 * class declares no state of its own and adds no validation, so the inner factory decides what
 * happens on invalid sizes, null sources or bad handles. Every method is virtual, which lets a
 * subclass replace a single operation and rely on plain delegation for the rest.
 */
using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

internal class ImagingFactoryWrapper
    : ComObjectRefWrapper<IImagingFactory>, IImagingFactory
{
    /// <summary>
    /// Construction is the only setup: the given factory is passed to the base and used by every
    /// method through InnerRef.
    /// </summary>
    public ImagingFactoryWrapper(IImagingFactory factory)
        : base(factory)
    {
    }

    public virtual IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat)
    {
        return InnerRef.CreateBitmap(width, height, pixelFormat);
    }

    public virtual IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options)
    {
        return InnerRef.CreateBitmap(width, height, pixelFormat, options);
    }

    /// <summary>
    /// The caller's buffer pointer is relayed as is, and this method does nothing to keep that
    /// memory alive for as long as the inner factory needs it.
    /// </summary>
    public virtual unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize)
    {
        return InnerRef.CreateBitmap(width, height, pixelFormat, pBuffer, bufferStride, bufferSize);
    }

    public virtual unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize, BitmapAllocationOptions options)
    {
        return InnerRef.CreateBitmap(width, height, pixelFormat, pBuffer, bufferStride, bufferSize, options);
    }

    /// <summary>
    /// The clip rectangle goes through unchanged, so a rectangle that reaches outside the source is
    /// handled or rejected by the inner factory.
    /// </summary>
    public virtual IBitmapSource CreateBitmapClipper(IBitmapSource source, RectInt32 rect)
    {
        return InnerRef.CreateBitmapClipper(source, rect);
    }

    public virtual IBitmapSource CreateBitmapFlipRotator(IBitmapSource source, BitmapTransformOptions options)
    {
        return InnerRef.CreateBitmapFlipRotator(source, options);
    }

    public virtual IBitmap CreateBitmapFromHBitmap(nint hBitmap, nint hPalette, BitmapAlphaChannelOption option)
    {
        return InnerRef.CreateBitmapFromHBitmap(hBitmap, hPalette, option);
    }

    public virtual IBitmap CreateBitmapFromHIcon(nint hIcon)
    {
        return InnerRef.CreateBitmapFromHIcon(hIcon);
    }

    /// <summary>
    /// The target size and interpolation mode are not adjusted here, so a request for the source's
    /// own size still goes through the inner scaler.
    /// </summary>
    public virtual IBitmapSource CreateBitmapScaler(IBitmapSource source, int dstWidth, int dstHeight, BitmapInterpolationMode mode)
    {
        return InnerRef.CreateBitmapScaler(source, dstWidth, dstHeight, mode);
    }

    public virtual IColorContext CreateColorContext()
    {
        return InnerRef.CreateColorContext();
    }

    public virtual IColorContext CreateColorContext(ExifColorSpace exifColorSpace)
    {
        return InnerRef.CreateColorContext(exifColorSpace);
    }

    /// <summary>
    /// The profile bytes are forwarded as a span, with no copy made in this wrapper.
    /// </summary>
    public virtual IColorContext CreateColorContext(ReadOnlySpan<byte> profileBytes)
    {
        return InnerRef.CreateColorContext(profileBytes);
    }

    public virtual IBitmapSource CreateColorTransformedBitmap(
        IBitmapSource source,
        IColorContext sourceContext,
        IColorContext dstContext,
        in PixelFormat dstPixelFormat)
    {
        return InnerRef.CreateColorTransformedBitmap(source, sourceContext, dstContext, dstPixelFormat);
    }

    /// <summary>
    /// The BuiltInOnly default is bound at compile time from the type the caller uses, so calls
    /// through the interface get the interface's default instead.
    /// </summary>
    public virtual IEnumerable<IImagingComponentInfo> CreateComponentEnumerator(ImagingComponentType componentTypes, ImagingComponentEnumerateOptions options = ImagingComponentEnumerateOptions.BuiltInOnly)
    {
        return InnerRef.CreateComponentEnumerator(componentTypes, options);
    }

    public virtual IImagingComponentInfo CreateComponentInfo(in ImagingComponentID componentID)
    {
        return InnerRef.CreateComponentInfo(in componentID);
    }

    /// <summary>
    /// Every argument, including the defaulted MetadataCacheOnDemand and the two null in values, is
    /// passed explicitly, so the inner factory's own defaults never take effect.
    /// </summary>
    public virtual IBitmapDecoder CreateDecoder(Stream stream, BitmapDecodeOptions metadataOptions = BitmapDecodeOptions.MetadataCacheOnDemand, in ContainerFormat? containerFormat = default, in VendorID? preferredVendor = default)
    {
        return InnerRef.CreateDecoder(stream, metadataOptions, in containerFormat, in preferredVendor);
    }

    public virtual IBitmapDecoder CreateDecoder(in ContainerFormat containerFormat, in VendorID? preferredVendor = null)
    {
        return InnerRef.CreateDecoder(in containerFormat, in preferredVendor);
    }

    public virtual IBitmapDecoderInfo CreateDecoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor = null)
    {
        return InnerRef.CreateDecoderInfo(in containerFormat, in preferredVendor);
    }

    /// <summary>
    /// The output stream is given to the inner factory as is; this method does not flush, seek or
    /// dispose it.
    /// </summary>
    public virtual IBitmapEncoder CreateEncoder(Stream stream, in ContainerFormat containerFormat, in VendorID? preferredVendor = null)
    {
        return InnerRef.CreateEncoder(stream, in containerFormat, in preferredVendor);
    }

    public virtual IBitmapEncoder CreateEncoder(in ContainerFormat containerFormat, in VendorID? preferredVendor = null)
    {
        return InnerRef.CreateEncoder(in containerFormat, in preferredVendor);
    }

    public virtual IBitmapEncoderInfo CreateEncoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor = null)
    {
        return InnerRef.CreateEncoderInfo(in containerFormat, in preferredVendor);
    }

    public virtual IFastMetadataEncoder CreateFastMetadataEncoderFromDecoder(IBitmapDecoder decoder)
    {
        return InnerRef.CreateFastMetadataEncoderFromDecoder(decoder);
    }

    public virtual IFastMetadataEncoder CreateFastMetadataEncoderFromFrameDecode(IBitmapFrameDecode frameDecode)
    {
        return InnerRef.CreateFastMetadataEncoderFromFrameDecode(frameDecode);
    }

    /// <summary>
    /// The dither type, palette, alpha threshold and palette translation reach the inner factory in
    /// their declared order, without adjustment.
    /// </summary>
    public virtual IBitmapSource CreateFormatConvertedBitmap(
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
    {
        return InnerRef.CreateFormatConvertedBitmap(
            source,
            dstFormat,
            dither,
            palette,
            alphaThresholdPercent,
            paletteTranslate);
    }

    public virtual IImageEncoder CreateImageEncoder(IDevice device)
    {
        return InnerRef.CreateImageEncoder(device);
    }

    /// <summary>
    /// The palette argument is only relayed, and the copy comes from the inner factory.
    /// </summary>
    public virtual IPalette ClonePalette(IPalette palette)
    {
        return InnerRef.ClonePalette(palette);
    }

    public virtual IPalette CreatePalette()
    {
        return InnerRef.CreatePalette();
    }

    public virtual IPalette CreatePalette(
        BitmapPaletteType paletteType,
        bool addTransparentColor)
    {
        return InnerRef.CreatePalette(paletteType, addTransparentColor);
    }

    public virtual IPalette CreatePalette(ReadOnlySpan<ColorBgra32> colors)
    {
        return InnerRef.CreatePalette(colors);
    }

    /// <summary>
    /// colorCount is not clamped here, so any limit on its range is set by the inner factory.
    /// </summary>
    public virtual IPalette CreatePaletteFromBitmap(
        IBitmapSource bitmap,
        int colorCount,
        bool addTransparentColor)
    {
        return InnerRef.CreatePaletteFromBitmap(bitmap, colorCount, addTransparentColor);
    }

    public virtual IMetadataQueryWriter CreateQueryWriter(in MetadataFormat metadataFormat, in VendorID? preferredVendor = null)
    {
        return InnerRef.CreateQueryWriter(metadataFormat, preferredVendor);
    }

    /// <summary>
    /// preferredVendor is passed without the in modifier, which still binds it by reference to the
    /// matching in parameter.
    /// </summary>
    public virtual IMetadataQueryWriter CreateQueryWriterFromReader(IMetadataQueryReader queryReader, in VendorID? preferredVendor = null)
    {
        return InnerRef.CreateQueryWriterFromReader(queryReader, preferredVendor);
    }
}
