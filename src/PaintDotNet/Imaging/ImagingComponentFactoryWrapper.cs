/*
 * Implements the imaging component factory interface by forwarding each call to a wrapped factory
 * of the same interface, reached through InnerRef from the base wrapper class. Each method passes
 * its arguments on unchanged and returns the inner result as is, with no extra state or checks and
 * no wrapping of returned objects. Every member is virtual, so a derived class can override a
 * single factory call while the rest still pass straight through. Beyond constructing the wrapper
 * with the factory to delegate to, no call order is required.
 */
using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging;

internal class ImagingComponentFactoryWrapper
    : ComObjectRefWrapper<IImagingComponentFactory>, IImagingComponentFactory
{
    /// <summary>
    /// The wrapped factory goes to the base constructor, and every method below reaches it again
    /// through InnerRef.
    /// </summary>
    public ImagingComponentFactoryWrapper(IImagingComponentFactory componentFactory)
        : base(componentFactory)
    {
    }

    public virtual IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat)
    {
        // An in parameter is itself a readonly reference, so passing it without the in modifier
        // still binds by reference to the matching in parameter of the inner method.
        return InnerRef.CreateBitmap(width, height, pixelFormat);
    }

    public virtual IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options)
    {
        return InnerRef.CreateBitmap(width, height, pixelFormat, options);
    }

    /// <summary>
    /// Pointer, stride and size are handed on unchanged, so any check that they fit the width,
    /// height and format happens in the inner factory, if anywhere.
    /// </summary>
    public virtual unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize)
    {
        return InnerRef.CreateBitmap(width, height, pixelFormat, pBuffer, bufferStride, bufferSize);
    }

    public virtual unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize, BitmapAllocationOptions options)
    {
        return InnerRef.CreateBitmap(width, height, pixelFormat, pBuffer, bufferStride, bufferSize, options);
    }

    public virtual IBitmapSource CreateBitmapClipper(IBitmapSource source, RectInt32 rect)
    {
        return InnerRef.CreateBitmapClipper(source, rect);
    }

    public virtual IBitmapSource CreateBitmapFlipRotator(IBitmapSource source, BitmapTransformOptions options)
    {
        return InnerRef.CreateBitmapFlipRotator(source, options);
    }

    /// <summary>
    /// The native handles are plain nint values; this method only relays them and neither validates
    /// them nor releases them.
    /// </summary>
    public virtual IBitmap CreateBitmapFromHBitmap(nint hBitmap, nint hPalette, BitmapAlphaChannelOption option)
    {
        return InnerRef.CreateBitmapFromHBitmap(hBitmap, hPalette, option);
    }

    public virtual IBitmap CreateBitmapFromHIcon(nint hIcon)
    {
        return InnerRef.CreateBitmapFromHIcon(hIcon);
    }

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
    /// C# takes optional values from the static type at the call site, so the BuiltInOnly default
    /// applies only to calls typed as this class, and calls through the interface use the
    /// interface's default. The sequence returned is the inner factory's own, so how it enumerates
    /// is up to that factory.
    /// </summary>
    public virtual IEnumerable<IImagingComponentInfo> CreateComponentEnumerator(ImagingComponentType componentTypes, ImagingComponentEnumerateOptions options = ImagingComponentEnumerateOptions.BuiltInOnly)
    {
        return InnerRef.CreateComponentEnumerator(componentTypes, options);
    }

    public virtual IImagingComponentInfo CreateComponentInfo(in ImagingComponentID componentID)
    {
        // Here the in modifier is written at the call site, which has the same effect as the
        // implicit by-reference passing used elsewhere in this class.
        return InnerRef.CreateComponentInfo(in componentID);
    }

    /// <summary>
    /// An omitted container format or vendor arrives as null and is forwarded as null, so the inner
    /// factory chooses a decoder by its own rules. Every argument is passed explicitly, so the
    /// inner method's own defaults never apply.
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
    /// alphaThresholdPercent and the palette reach the inner factory exactly as given, so their
    /// allowed values are whatever that factory accepts.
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
    /// The copy comes from the inner factory, and this method does nothing to the palette argument
    /// except pass it along.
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

    /// <summary>
    /// The span is relayed directly and is not copied here.
    /// </summary>
    public virtual IPalette CreatePalette(ReadOnlySpan<ColorBgra32> colors)
    {
        return InnerRef.CreatePalette(colors);
    }

    /// <summary>
    /// colorCount and addTransparentColor go through untouched, so the inner factory decides
    /// whether a transparent entry counts toward colorCount.
    /// </summary>
    public virtual IPalette CreatePaletteFromBitmap(
        IBitmapSource bitmap,
        int colorCount,
        bool addTransparentColor)
    {
        return InnerRef.CreatePaletteFromBitmap(bitmap, colorCount, addTransparentColor);
    }

    /// <summary>
    /// The nullable vendor defaults to null, and both in arguments are forwarded by reference even
    /// though the call site has no in modifier.
    /// </summary>
    public virtual IMetadataQueryWriter CreateQueryWriter(in MetadataFormat metadataFormat, in VendorID? preferredVendor = null)
    {
        return InnerRef.CreateQueryWriter(metadataFormat, preferredVendor);
    }

    public virtual IMetadataQueryWriter CreateQueryWriterFromReader(IMetadataQueryReader queryReader, in VendorID? preferredVendor = null)
    {
        return InnerRef.CreateQueryWriterFromReader(queryReader, preferredVendor);
    }

    /// <summary>
    /// The property sequence is handed over as given, so when it is enumerated, and how often, is
    /// up to the inner factory.
    /// </summary>
    public virtual IPropertyBag2 CreateEncoderPropertyBag(IEnumerable<KeyValuePair<string, object>> properties)
    {
        return InnerRef.CreateEncoderPropertyBag(properties);
    }

    /// <summary>
    /// The stream is passed as is, and nothing here seeks, copies or disposes it, so its position
    /// and lifetime remain the caller's concern.
    /// </summary>
    public virtual IMetadataReader CreateMetadataReader(Stream stream, in MetadataFormat metadataFormat, in VendorID? vendor = default, MetadataCreationOptions options = MetadataCreationOptions.Default)
    {
        return InnerRef.CreateMetadataReader(stream, metadataFormat, vendor, options);
    }

    public virtual IMetadataReader CreateMetadataReaderFromContainer(Stream stream, in ContainerFormat containerFormat, in VendorID? vendor = default, MetadataCreationOptions options = MetadataCreationOptions.Default)
    {
        return InnerRef.CreateMetadataReaderFromContainer(stream, containerFormat, vendor, options);
    }

    public virtual IMetadataWriter CreateMetadataWriter(in MetadataFormat metadataFormat, in VendorID? vendor = default, MetadataCreationOptions options = MetadataCreationOptions.Default)
    {
        return InnerRef.CreateMetadataWriter(metadataFormat, vendor, options);
    }

    public virtual IMetadataWriter CreateMetadataWriterFromReader(IMetadataReader reader, in VendorID? vendor = default)
    {
        return InnerRef.CreateMetadataWriterFromReader(reader, vendor);
    }

    /// <summary>
    /// The block reader is only passed to the inner factory and is not disposed here.
    /// </summary>
    public virtual IMetadataQueryReader CreateQueryReaderFromBlockReader(IMetadataBlockReader blockReader)
    {
        return InnerRef.CreateQueryReaderFromBlockReader(blockReader);
    }

    public virtual IMetadataQueryWriter CreateQueryWriterFromBlockWriter(IMetadataBlockWriter blockWriter)
    {
        return InnerRef.CreateQueryWriterFromBlockWriter(blockWriter);
    }
}
