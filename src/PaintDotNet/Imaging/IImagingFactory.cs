using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

#pragma warning disable CA2231 // Overload operator equals on overriding value type Equals

/// <summary>
/// Defines the interface for an imaging factory object.
/// </summary>
[NativeInterface<IWICImagingFactory2>]
[PreferDerivedInterface(typeof(IImagingComponentFactory))]
public unsafe interface IImagingFactory
    : IObjectRef,
      IDisposable,
      IIsDisposed,
      IInternalImpl
{
    /// <summary>
    /// Creates a new bitmap.
    /// </summary>
    /// <param name="width">The bitmap width, in pixels.</param>
    /// <param name="height">The bitmap height, in pixels.</param>
    /// <param name="pixelFormat">The pixel format of the bitmap. The initial contents of the bitmap are undefined.</param>
    /// <returns>A new instance of <see cref="IBitmap"/>.</returns>
    /// <remarks>
    /// This function causes all memory to be mapped from the system heap.
    /// </remarks>
    IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat);

    /// <summary>
    /// Creates a new bitmap.
    /// </summary>
    /// <param name="width">The bitmap width, in pixels.</param>
    /// <param name="height">The bitmap height, in pixels.</param>
    /// <param name="pixelFormat">The pixel format of the bitmap. The initial contents of the bitmap are undefined.</param>
    /// <param name="options">Bitmap allocation options.</param>
    IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options);

    /// <summary>
    /// Creates a new bitmap.
    /// </summary>
    /// <param name="width">The bitmap width, in pixels.</param>
    /// <param name="height">The bitmap height, in pixels.</param>
    /// <param name="pixelFormat">The pixel format of the bitmap. The initial contents of the bitmap are undefined.</param>
    /// <param name="pBuffer">The buffer to use for the bitmap. The buffer will be copied.</param>
    /// <param name="bufferStride">The stride of the bitmap buffer.</param>
    /// <param name="bufferSize">The size of the bitmap buffer.</param>
    /// <returns>A new instance of <see cref="IBitmap"/>.</returns>
    /// <remarks>
    /// This function causes all memory to be mapped from the system heap.
    /// </remarks>
    IBitmap CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        nuint bufferSize);

    /// <summary>
    /// Creates a new bitmap.
    /// </summary>
    /// <param name="width">The bitmap width, in pixels.</param>
    /// <param name="height">The bitmap height, in pixels.</param>
    /// <param name="pixelFormat">The pixel format of the bitmap. The initial contents of the bitmap are undefined.</param>
    /// <param name="pBuffer">The buffer to use for the bitmap. The buffer will be copied.</param>
    /// <param name="bufferStride">The stride of the bitmap buffer.</param>
    /// <param name="bufferSize">The size of the bitmap buffer.</param>
    /// <param name="options">Bitmap allocation options.</param>
    /// <returns>A new instance of <see cref="IBitmap"/>.</returns>
    /// <remarks>
    /// This function causes all memory to be mapped from the system heap.
    /// </remarks>
    IBitmap CreateBitmap(
        int width,
        int height,
        in PixelFormat pixelFormat,
        void* pBuffer,
        int bufferStride,
        nuint bufferSize,
        BitmapAllocationOptions options);

    /// <summary>
    /// Creates a bitmap source that represents a sub-rectangle.
    /// </summary>
    /// <param name="source">The bitmap source. For example, an <see cref="IBitmapDecoder"/>, a thumbnail
    /// of the decoder, or an individual frame of the image.</param>
    /// <param name="rect">The sub-rectangle of the bitmap to use as a source.</param>
    IBitmapSource CreateBitmapClipper(IBitmapSource source, RectInt32 rect);

    /// <summary>
    /// Creates a bitmap source that flips a bitmap horizontally, vertically, or both.
    /// </summary>
    /// <param name="source">The bitmap source. For example, an <see cref="IBitmapDecoder"/>, a thumbnail
    /// of the decoder, or an individual frame of the image.</param>
    /// <param name="options">The flip operation.</param>
    IBitmapSource CreateBitmapFlipRotator(IBitmapSource source, BitmapTransformOptions options);

    /// <summary>
    /// Creates a bitmap from a Windows handle (HBITMAP).
    /// </summary>
    /// <param name="hBitmap">The HBITMAP to use to create the bitmap.</param>
    /// <param name="hPalette">A handle to an HPALETTE. This parameter is necessary when creating the bitmap from a device-dependent bitmap (DDB) with a top-down DIB section. Otherwise, this parameter can be NULL.</param>
    /// <param name="option">Indicates how to handle the alpha channel of the bitmap.</param>
    IBitmap CreateBitmapFromHBitmap(
        IntPtr hBitmap,
        IntPtr hPalette,
        BitmapAlphaChannelOption option);

    /// <summary>
    /// Creates a new isntance of <see cref="IBitmap"/> based on an HICON.
    /// </summary>
    IBitmap CreateBitmapFromHIcon(IntPtr hIcon);

    /// <summary>
    /// Creates a bitmap source that scales a bitmap from one size to another.
    /// </summary>
    /// <param name="source">The bitmap source. For example, an <see cref="IBitmapDecoder"/>, a thumbnail
    /// of the decoder, or an individual frame of the image.</param>
    /// <param name="dstWidth">The bitmap width.</param>
    /// <param name="dstHeight">The bitmap height.</param>
    /// <param name="mode">Specifies the algorithm for the bitmap scaling operation.</param>
    IBitmapSource CreateBitmapScaler(
        IBitmapSource source,
        int dstWidth,
        int dstHeight,
        BitmapInterpolationMode mode);

    /// <summary>
    /// Creates a new color context object.
    /// </summary>
    internal IColorContext CreateColorContext();

    /// <summary>
    /// Initializes a color context with EXIF color values.
    /// </summary>
    /// <param name="exifColorSpace">The <see cref="ExifColorSpace"/> value.</param>
    IColorContext CreateColorContext(ExifColorSpace exifColorSpace);

    /// <summary>
    /// Initializes a color context from a color profile.
    /// </summary>
    /// <param name="profileBytes">The bytes which comprise the color profile.</param>
    IColorContext CreateColorContext(ReadOnlySpan<byte> profileBytes);

    /// <summary>
    /// Returns a source that converts pixels from sourceContext's color space to dstContext's, in
    /// dstPixelFormat. Both contexts can come from the CreateColorContext overloads, either from an
    /// EXIF color space or from profile bytes. Pixels are transformed as they are copied out of the
    /// returned source, not up front.
    /// </summary>
    IBitmapSource CreateColorTransformedBitmap(
        IBitmapSource source,
        IColorContext sourceContext,
        IColorContext dstContext,
        in PixelFormat dstPixelFormat);

    /// <summary>
    /// Creates an enumerator for the imaging components that are registered with WIC.
    /// </summary>
    IEnumerable<IImagingComponentInfo> CreateComponentEnumerator(
        ImagingComponentType componentTypes,
        ImagingComponentEnumerateOptions options = ImagingComponentEnumerateOptions.BuiltInOnly);

    /// <summary>
    /// Looks up one registered component by its ID. The members that matter depend on the kind of
    /// component: a decoder, encoder, pixel format converter or metadata handler. Cast the result
    /// to the matching info interface, such as IFormatConverterInfo or IMetadataReaderInfo, to
    /// reach them.
    /// </summary>
    IImagingComponentInfo CreateComponentInfo(in ImagingComponentID componentID);

    /// <summary>
    /// Creates a bitmap decoder from a stream.
    /// </summary>
    /// <param name="stream">The stream to load from.</param>
    /// <param name="metadataOptions">Defines the file loading and caching options.</param>
    IBitmapDecoder CreateDecoder(
        Stream stream,
        BitmapDecodeOptions metadataOptions = BitmapDecodeOptions.MetadataCacheOnDemand,
        in ContainerFormat? containerFormat = null,
        in VendorID? preferredVendor = null);

    /// <summary>
    /// Creates a new decoder given a container format like .GIF, .BMP, .ICO, .JPEG, etc.
    /// </summary>
    /// <param name="containerFormat">The GUID representing the container format.</param>
    /// <param name="preferredVendor">A preferred decoder vendor.</param>
    internal IBitmapDecoder CreateDecoder(in ContainerFormat containerFormat, in VendorID? preferredVendor = null);

    /// <summary>
    /// Creates a new decoder information object given a container format like .GIF, .BMP, .ICO, .JPEG, etc.
    /// </summary>
    /// <param name="containerFormat">The GUID representing the container format.</param>
    /// <param name="preferredVendor">A preferred decoder vendor.</param>
    IBitmapDecoderInfo CreateDecoderInfo(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor = null);

    /// <summary>
    /// Creates a new encoder given a container format like .GIF, .BMP, .ICO, .JPEG, etc.
    /// </summary>
    /// <param name="containerFormat">The container format that the encoder will produce.</param>
    /// <param name="preferredVendor">An optional preferred vendor. If <see langword="null"/>,
    /// the first encoder found for the given container format will be returned.</param>
    IBitmapEncoder CreateEncoder(
        Stream stream,
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor = null);

    /// <summary>
    /// Creates a new encoder given a container format like .GIF, .BMP, .ICO, .JPEG, etc.
    /// </summary>
    /// <param name="containerFormat">The container format that the encoder will produce.</param>
    /// <param name="preferredVendor">An optional preferred vendor. If <see langword="null"/>,
    /// the first encoder found for the given container format will be returned.</param>
    internal IBitmapEncoder CreateEncoder(in ContainerFormat containerFormat, in VendorID? preferredVendor = null);

    /// <summary>
    /// Creates a new encoder information object given a container format like .GIF, .BMP, .ICO, .JPEG, etc.
    /// </summary>
    /// <param name="containerFormat">The GUID representing the container format.</param>
    /// <param name="preferredVendor">A preferred encoder vendor.</param>
    IBitmapEncoderInfo CreateEncoderInfo(
        in ContainerFormat containerFormat,
        in VendorID? preferredVendor = null);

    /// <summary>
    /// Initializes the metadata encoder to encode against the specified decoder.
    /// </summary>
    /// <param name="decoder">The decoder to initialize the encoder with.</param>
    IFastMetadataEncoder CreateFastMetadataEncoderFromDecoder(IBitmapDecoder decoder);

    /// <summary>
    /// Initializes the metadata encoder to encode against the specified frame.
    /// </summary>
    /// <param name="frameDecode">The frame to initialize the encoder with.</param>
    IFastMetadataEncoder CreateFastMetadataEncoderFromFrameDecode(IBitmapFrameDecode frameDecode);

    /// <summary>
    /// Creates a bitmap source that converts the pixel format of a source bitmap.
    /// </summary>
    /// <param name="source">The bitmap source. For example, an <see cref="IBitmapDecoder"/>, a thumbnail of the decoder, or an individual frame of the image.</param>
    /// <param name="dstFormat">The pixel format to convert the bitmap to.</param>
    /// <param name="dither">The dither pattern to use. If the bitmap pixel conversion does not result in data loss, it is acceptable to set this value to <see cref="BitmapDitherType.None"/>.</param>
    /// <param name="palette">The palette to use.</param>
    /// <param name="alphaThresholdPercent">Specifies a threshold percent. Any value with an alpha less than this values is considered transparent.</param>
    /// <param name="paletteTranslate">Specifies the alpha and palette type that should be used when translating the image to an indexed pixel format.</param>
    IBitmapSource CreateFormatConvertedBitmap(
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate);

    /// <summary>
    /// Creates the object that turns device images into encoded frames and thumbnails through
    /// WriteFrame, WriteFrameThumbnail and WriteThumbnail. The device passed here is the one the
    /// returned encoder works with.
    /// </summary>
    IImageEncoder CreateImageEncoder(IDevice device);

    /// <summary>
    /// Creates a new palette object.
    /// </summary>
    internal IPalette ClonePalette(IPalette palette);

    /// <summary>
    /// Creates a new uninitialized palette object.
    /// </summary>
    internal IPalette CreatePalette();

    /// <summary>
    /// Creates a new palette object of the given type.
    /// </summary>
    IPalette CreatePalette(BitmapPaletteType paletteType, bool addTransparentColor);

    /// <summary>
    /// Builds a custom palette from explicit colors. Each entry's index is its position in the
    /// span. Unlike the predefined overload, this one has no transparent-color option, so include a
    /// transparent entry in the span if the image needs one.
    /// </summary>
    IPalette CreatePalette(ReadOnlySpan<ColorBgra32> colors);

    /// <summary>
    /// Creates a new palette object from the supplied bitmap.
    /// </summary>
    /// <param name="bitmap">The <see cref="IBitmap"/> to get the colors from.</param>
    /// <param name="colorCount">The maximum number of colors.</param>
    /// <param name="addTransparentColor">If true, add a transparent color.</param>
    IPalette CreatePaletteFromBitmap(
        IBitmapSource bitmap,
        int colorCount,
        bool addTransparentColor);

    /// <summary>
    /// Creates a query writer for the given metadata format that is not attached to any file or
    /// frame. Fill it with SetMetadataByName. preferredVendor chooses between handlers when several
    /// can write the format.
    /// </summary>
    IMetadataQueryWriter CreateQueryWriter(
        in MetadataFormat metadataFormat,
        in VendorID? preferredVendor = null);

    /// <summary>
    /// Copies the metadata visible through queryReader into a new writer. Decoded metadata can then
    /// be edited and handed to an encoder without changing the source. preferredVendor chooses
    /// between handlers when several can write the format.
    /// </summary>
    IMetadataQueryWriter CreateQueryWriterFromReader(
        IMetadataQueryReader queryReader,
        in VendorID? preferredVendor = null);
}
