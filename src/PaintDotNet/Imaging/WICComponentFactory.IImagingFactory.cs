/*
 * Exposes WICComponentFactory through the IImagingFactory interface by explicit implementation:
 * every member passes the caller's arguments, in the same order and unchanged, to the class's own
 * method of the same name and returns that result as the interface type. Nothing here checks
 * arguments, holds state or touches native pointers, so behavior, error handling and lifetime
 * rules come from the methods being forwarded to. Struct parameters marked in are passed on by
 * readonly reference, so formats and vendor IDs are not copied on the way.
 */
using PaintDotNet.Imaging.Proxies;

namespace PaintDotNet.Imaging;

partial class WICComponentFactory : IImagingFactory
{
    /// <summary>
    /// These overloads take no caller buffer; the second one adds allocation options and otherwise
    /// forwards identically.
    /// </summary>
    IBitmap IImagingFactory.CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat) => CreateBitmap(
            width,
            height,
            in pixelFormat);

    IBitmap IImagingFactory.CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        BitmapAllocationOptions options) => CreateBitmap(
            width,
            height,
            in pixelFormat,
            options);

    /// <summary>
    /// The caller-memory overloads give pBuffer, bufferStride and bufferSize to the target method
    /// exactly as received, so any rule about buffer size or stride is enforced there, not in this
    /// wrapper.
    /// </summary>
    unsafe IBitmap IImagingFactory.CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        nuint bufferSize) => CreateBitmap(
            width,
            height,
            in pixelFormat,
            pBuffer,
            bufferStride,
            bufferSize);

    unsafe IBitmap IImagingFactory.CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        nuint bufferSize,
        BitmapAllocationOptions options) => CreateBitmap(
            width,
            height,
            in pixelFormat,
            pBuffer,
            bufferStride,
            bufferSize,
            options);

    /// <summary>
    /// Nullable color contexts are forwarded as they are, including null.
    /// </summary>
    IBitmapSource IImagingFactory.CreateColorTransformedBitmap(
        IBitmapSource source,
        IColorContext? sourceContext,
        IColorContext? dstContext,
        in PixelFormat dstPixelFormat) => CreateColorTransformedBitmap(
            source,
            sourceContext,
            dstContext,
            in dstPixelFormat);

    IImagingComponentInfo IImagingFactory.CreateComponentInfo(in ImagingComponentID componentID) => CreateComponentInfo(in componentID);

    /// <summary>
    /// A null containerFormat or preferredVendor reaches the target method unchanged.
    /// </summary>
    IBitmapDecoder IImagingFactory.CreateDecoder(
        Stream stream,
        BitmapDecodeOptions metadataOptions,
        in ContainerFormat? containerFormat,
        in VendorID? preferredVendor) => CreateDecoder(
            stream,
            metadataOptions,
            in containerFormat,
            in preferredVendor);

    IBitmapDecoder IImagingFactory.CreateDecoder(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor) => CreateDecoder(
            in containerFormat,
            preferredVendor);

    IBitmapDecoderInfo IImagingFactory.CreateDecoderInfo(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor) => CreateDecoderInfo(
            in containerFormat,
            in preferredVendor);

    IBitmapEncoder IImagingFactory.CreateEncoder(
        Stream stream,
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor) => CreateEncoder(
            stream,
            in containerFormat,
            in preferredVendor);

    IBitmapEncoder IImagingFactory.CreateEncoder(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor) => CreateEncoder(
            in containerFormat,
            in preferredVendor);

    IBitmapEncoderInfo IImagingFactory.CreateEncoderInfo(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor) => CreateEncoderInfo(
            in containerFormat,
            in preferredVendor);

    /// <summary>
    /// All six conversion settings are forwarded in declared order, including a palette that may be
    /// null.
    /// </summary>
    IBitmapSource IImagingFactory.CreateFormatConvertedBitmap(
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette? palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate) => CreateFormatConvertedBitmap(
            source,
            in dstFormat,
            dither,
            palette,
            alphaThresholdPercent,
            paletteTranslate);

    IMetadataQueryWriter IImagingFactory.CreateQueryWriter(
        in MetadataFormat metadataFormat,
        in VendorID? preferredVendor) => CreateQueryWriter(
            in metadataFormat,
            in preferredVendor);

    /// <summary>
    /// The query reader is handed over as the same object, with no wrapping or conversion here.
    /// </summary>
    IMetadataQueryWriter IImagingFactory.CreateQueryWriterFromReader(
        IMetadataQueryReader queryReader,
        in VendorID? preferredVendor) => CreateQueryWriterFromReader(
            queryReader,
            in preferredVendor);
}
