/*
 * Exposes an IImagingComponentFactory object reference as a proxy that also satisfies
 * IImagingFactory. The internal factory casts an IObjectRef and constructs the proxy. Every member
 * then passes its arguments unchanged to InnerRef and returns the inner result, so the proxy adds
 * no checks, caching or state. Optional-parameter defaults written here are applied by the
 * compiler only at call sites whose static type is this class. Calls made through the interfaces
 * get the interfaces' own defaults instead.
 */
#pragma warning disable format

#region ProxyGen-generated file, do not modify!

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class ImagingComponentFactoryProxyFactory
        : PaintDotNet.ComponentModel.ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override PaintDotNet.ComponentModel.ObjectRefProxy CreateProxy(PaintDotNet.ComponentModel.IObjectRef objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // As with the other proxy factories, the cast throws InvalidCastException for a
            // reference that is not an IImagingComponentFactory, while null passes through to the
            // constructor.
            return new ImagingComponentFactoryProxy((PaintDotNet.Imaging.IImagingComponentFactory)objectRef, proxyOptions);
        }
    }
}

namespace PaintDotNet.Imaging.Proxies
{
    public class ImagingComponentFactoryProxy
        : PaintDotNet.ComponentModel.ObjectRefProxy<PaintDotNet.Imaging.IImagingComponentFactory>, PaintDotNet.Imaging.IImagingComponentFactory, PaintDotNet.Imaging.IImagingFactory
    {
        /// <summary>
        /// Both arguments go straight to ObjectRefProxy&lt;T&gt;, which provides the InnerRef every
        /// forwarder below calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ImagingComponentFactoryProxy(PaintDotNet.Imaging.IImagingComponentFactory objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Takes no arguments, so the proxy has nothing to check; the bag comes back exactly as the
        /// inner factory returns it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.ComponentModel.IPropertyBag2 CreateEncoderPropertyBag() => InnerRef.CreateEncoderPropertyBag();

        /// <summary>
        /// When called through this class, vendor defaults to null and options to
        /// MetadataCreationOptions.Default, and both are then passed explicitly, so the inner
        /// implementation's own defaults for them are not used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IMetadataReader CreateMetadataReader(System.IO.Stream stream, PaintDotNet.Imaging.MetadataFormat metadataFormat, PaintDotNet.Imaging.Vendor? vendor = null, PaintDotNet.Imaging.MetadataCreationOptions options = PaintDotNet.Imaging.MetadataCreationOptions.Default) => InnerRef.CreateMetadataReader(stream, metadataFormat, vendor, options);

        /// <summary>
        /// Same forwarding as CreateMetadataReader except that the format is chosen by
        /// ContainerFormat rather than MetadataFormat; the stream is passed on as given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IMetadataReader CreateMetadataReaderFromContainer(System.IO.Stream stream, PaintDotNet.Imaging.ContainerFormat containerFormat, PaintDotNet.Imaging.Vendor? vendor = null, PaintDotNet.Imaging.MetadataCreationOptions options = PaintDotNet.Imaging.MetadataCreationOptions.Default) => InnerRef.CreateMetadataReaderFromContainer(stream, containerFormat, vendor, options);

        /// <summary>
        /// No stream is involved here; format, vendor and options are forwarded, with the same
        /// proxy-side defaults as the reader overloads.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IMetadataWriter CreateMetadataWriter(PaintDotNet.Imaging.MetadataFormat metadataFormat, PaintDotNet.Imaging.Vendor? vendor = null, PaintDotNet.Imaging.MetadataCreationOptions options = PaintDotNet.Imaging.MetadataCreationOptions.Default) => InnerRef.CreateMetadataWriter(metadataFormat, vendor, options);

        /// <summary>
        /// The reader is forwarded as the same reference the caller supplied, and a null vendor is
        /// passed on unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IMetadataWriter CreateMetadataWriterFromReader(PaintDotNet.Imaging.IMetadataReader reader, PaintDotNet.Imaging.Vendor? vendor = null) => InnerRef.CreateMetadataWriterFromReader(reader, vendor);

        /// <summary>
        /// Converts a block-level reader into a query reader purely on the inner side; the proxy
        /// does not inspect blockReader.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IMetadataQueryReader CreateQueryReaderFromBlockReader(PaintDotNet.Imaging.IMetadataBlockReader blockReader) => InnerRef.CreateQueryReaderFromBlockReader(blockReader);

        /// <summary>
        /// Mirror of CreateQueryReaderFromBlockReader for writers; the blockWriter reference is
        /// handed on unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IMetadataQueryWriter CreateQueryWriterFromBlockWriter(PaintDotNet.Imaging.IMetadataBlockWriter blockWriter) => InnerRef.CreateQueryWriterFromBlockWriter(blockWriter);

        /// <summary>
        /// Only the inner result decides whether the pair is supported; for example, the same
        /// srcFormat and dstFormat passed twice are forwarded as-is with no shortcut here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool CanConvertFormat(PaintDotNet.Imaging.PixelFormat srcFormat, PaintDotNet.Imaging.PixelFormat dstFormat) => InnerRef.CanConvertFormat(srcFormat, dstFormat);

        /// <summary>
        /// The palette argument reaches the inner factory unchanged; whatever it returns is handed
        /// back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IPalette ClonePalette(PaintDotNet.Imaging.IPalette palette) => InnerRef.ClonePalette(palette);

        /// <summary>
        /// Width, height and format are not range-checked here, so a zero or negative size is left
        /// for the inner factory to accept or reject; option defaults to CacheOnLoad only for
        /// callers typed as this class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmap CreateBitmap(int width, int height, PaintDotNet.Imaging.PixelFormat pixelFormat, PaintDotNet.Imaging.BitmapCreateCacheOption option = PaintDotNet.Imaging.BitmapCreateCacheOption.CacheOnLoad) => InnerRef.CreateBitmap(width, height, pixelFormat, option);

        /// <summary>
        /// The rect is passed by value to the inner factory without being clamped to the source
        /// bounds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapSource CreateBitmapClipper(PaintDotNet.Imaging.IBitmapSource source, PaintDotNet.Rendering.RectInt32 rect) => InnerRef.CreateBitmapClipper(source, rect);

        /// <summary>
        /// The options value is forwarded unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapSource CreateBitmapFlipRotator(PaintDotNet.Imaging.IBitmapSource source, PaintDotNet.Imaging.BitmapTransformOptions options) => InnerRef.CreateBitmapFlipRotator(source, options);

        /// <summary>
        /// Both handles are raw IntPtr values passed through untouched; a zero hPalette reaches the
        /// inner factory as zero.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmap CreateBitmapFromHBITMAP(System.IntPtr hBitmap, System.IntPtr hPalette, PaintDotNet.Imaging.BitmapAlphaChannelOption option) => InnerRef.CreateBitmapFromHBITMAP(hBitmap, hPalette, option);

        /// <summary>
        /// Like the HBITMAP overload, the icon handle is forwarded as a bare IntPtr.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmap CreateBitmapFromHICON(System.IntPtr hIcon) => InnerRef.CreateBitmapFromHICON(hIcon);

        /// <summary>
        /// Marked unsafe because pBuffer is a raw pointer. The caller must be in an unsafe context,
        /// and the pointer, stride and size are forwarded without any check that bufferSize covers
        /// height rows of bufferStride bytes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe PaintDotNet.Imaging.IBitmap CreateBitmapFromMemory(int width, int height, PaintDotNet.Imaging.PixelFormat pixelFormat, void* pBuffer, int bufferStride, uint bufferSize) => InnerRef.CreateBitmapFromMemory(width, height, pixelFormat, pBuffer, bufferStride, bufferSize);

        /// <summary>
        /// The cache option is required here, unlike CreateBitmap, so every caller states it
        /// explicitly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmap CreateBitmapFromSource(PaintDotNet.Imaging.IBitmapSource bitmapSource, PaintDotNet.Imaging.BitmapCreateCacheOption option) => InnerRef.CreateBitmapFromSource(bitmapSource, option);

        /// <summary>
        /// The source rectangle is forwarded without clipping; the caching choice is left to the
        /// inner implementation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmap CreateBitmapFromSourceRect(PaintDotNet.Imaging.IBitmapSource bitmapSource, PaintDotNet.Rendering.RectInt32 sourceRect) => InnerRef.CreateBitmapFromSourceRect(bitmapSource, sourceRect);

        /// <summary>
        /// dstWidth and dstHeight are passed as given; for example, 0 or a value larger than the
        /// source is not screened by the proxy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapSource CreateBitmapScaler(PaintDotNet.Imaging.IBitmapSource source, int dstWidth, int dstHeight, PaintDotNet.Imaging.BitmapInterpolationMode mode) => InnerRef.CreateBitmapScaler(source, dstWidth, dstHeight, mode);

        /// <summary>
        /// Source and destination color contexts plus the target pixel format are forwarded in the
        /// same order they are received.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapSource CreateColorTransformedBitmap(PaintDotNet.Imaging.IBitmapSource source, PaintDotNet.Imaging.IColorContext sourceContext, PaintDotNet.Imaging.IColorContext dstContext, PaintDotNet.Imaging.PixelFormat dstPixelFormat) => InnerRef.CreateColorTransformedBitmap(source, sourceContext, dstContext, dstPixelFormat);

        /// <summary>
        /// Returns the inner enumerable itself rather than a copy or a materialized list, so
        /// enumeration happens on the inner side; options defaults to
        /// ComponentEnumerateOptions.Default for callers typed as this class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public System.Collections.Generic.IEnumerable<PaintDotNet.Imaging.IImagingComponentInfo> CreateComponentEnumerator(PaintDotNet.Imaging.ComponentType componentTypes, PaintDotNet.Imaging.ComponentEnumerateOptions options = PaintDotNet.Imaging.ComponentEnumerateOptions.Default) => InnerRef.CreateComponentEnumerator(componentTypes, options);

        /// <summary>
        /// The GUID is forwarded unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IImagingComponentInfo CreateComponentInfo(System.Guid componentGuid) => InnerRef.CreateComponentInfo(componentGuid);

        /// <summary>
        /// startIndex and length select the slice of colors on the inner side; for example,
        /// startIndex 2 with length 3 is passed on unchanged, with no bounds check against
        /// colors.Count here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IPalette CreateCustomPalette(System.Collections.Generic.IReadOnlyList<PaintDotNet.Imaging.ColorBgra32> colors, int startIndex, int length) => InnerRef.CreateCustomPalette(colors, startIndex, length);

        /// <summary>
        /// Three parameters default here: metadataOptions to MetadataCacheOnDemand, and
        /// containerFormat and preferredVendor to null. All three are forwarded explicitly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapDecoder CreateDecoderFromStream(System.IO.Stream stream, PaintDotNet.Imaging.BitmapDecodeOptions metadataOptions = PaintDotNet.Imaging.BitmapDecodeOptions.MetadataCacheOnDemand, PaintDotNet.Imaging.ContainerFormat? containerFormat = null, PaintDotNet.Imaging.Vendor? preferredVendor = null) => InnerRef.CreateDecoderFromStream(stream, metadataOptions, containerFormat, preferredVendor);

        /// <summary>
        /// A null preferredVendor is passed on as null, leaving the vendor choice to the inner
        /// factory.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapDecoderInfo CreateDecoderInfo(PaintDotNet.Imaging.ContainerFormat containerFormat, PaintDotNet.Imaging.Vendor? preferredVendor = null) => InnerRef.CreateDecoderInfo(containerFormat, preferredVendor);

        /// <summary>
        /// The output stream goes to the inner factory as given; this overload has no metadata or
        /// options parameter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapEncoder CreateEncoder(System.IO.Stream stream, PaintDotNet.Imaging.ContainerFormat containerFormat, PaintDotNet.Imaging.Vendor? preferredVendor = null) => InnerRef.CreateEncoder(stream, containerFormat, preferredVendor);

        /// <summary>
        /// Counterpart of CreateDecoderInfo for encoders, with the same null default for
        /// preferredVendor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapEncoderInfo CreateEncoderInfo(PaintDotNet.Imaging.ContainerFormat containerFormat, PaintDotNet.Imaging.Vendor? preferredVendor = null) => InnerRef.CreateEncoderInfo(containerFormat, preferredVendor);

        /// <summary>
        /// The ExifColorSpace value is forwarded as-is; the proxy does not map or validate it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IExifColorSpaceColorContext CreateExifColorSpaceColorContext(PaintDotNet.Imaging.ExifColorSpace exifColorSpace) => InnerRef.CreateExifColorSpaceColorContext(exifColorSpace);

        /// <summary>
        /// Builds the metadata encoder from a whole decoder; the frame-level variant below takes a
        /// single IBitmapFrameDecode instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IFastMetadataEncoder CreateFastMetadataEncoderFromDecoder(PaintDotNet.Imaging.IBitmapDecoder decoder) => InnerRef.CreateFastMetadataEncoderFromDecoder(decoder);

        /// <summary>
        /// Returns the interface type, not a FastMetadataEncoderProxy; any wrapping of the result
        /// is up to the inner side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IFastMetadataEncoder CreateFastMetadataEncoderFromFrameDecode(PaintDotNet.Imaging.IBitmapFrameDecode frameDecode) => InnerRef.CreateFastMetadataEncoderFromFrameDecode(frameDecode);

        /// <summary>
        /// All six arguments are forwarded in order. The palette may matter only for palette-based
        /// targets, and alphaThresholdPercent is passed as a raw double without range checks.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapSource CreateFormatConvertedBitmap(PaintDotNet.Imaging.IBitmapSource source, PaintDotNet.Imaging.PixelFormat dstFormat, PaintDotNet.Imaging.BitmapDitherType dither, PaintDotNet.Imaging.IPalette palette, double alphaThresholdPercent, PaintDotNet.Imaging.BitmapPaletteType paletteTranslate) => InnerRef.CreateFormatConvertedBitmap(source, dstFormat, dither, palette, alphaThresholdPercent, paletteTranslate);

        /// <summary>
        /// colorCount is not checked here, so zero or negative values reach the inner factory as
        /// given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IPalette CreatePaletteFromBitmap(PaintDotNet.Imaging.IBitmapSource bitmap, int colorCount, bool addTransparentColor) => InnerRef.CreatePaletteFromBitmap(bitmap, colorCount, addTransparentColor);

        /// <summary>
        /// Same addTransparentColor flag as CreatePaletteFromBitmap, but the colors come from a
        /// predefined palette type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IPalette CreatePredefinedPalette(PaintDotNet.Imaging.BitmapPaletteType paletteType, bool addTransparentColor) => InnerRef.CreatePredefinedPalette(paletteType, addTransparentColor);

        /// <summary>
        /// The profile bytes are passed as the same IReadOnlyList reference the caller supplied.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IProfileColorContext CreateProfileColorContext(System.Collections.Generic.IReadOnlyList<byte> profileBytes) => InnerRef.CreateProfileColorContext(profileBytes);

        /// <summary>
        /// Creates a query writer for a metadata format; preferredVendor defaults to null only for
        /// callers typed as this class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IMetadataQueryWriter CreateQueryWriter(PaintDotNet.Imaging.MetadataFormat metadataFormat, PaintDotNet.Imaging.Vendor? preferredVendor = null) => InnerRef.CreateQueryWriter(metadataFormat, preferredVendor);

        /// <summary>
        /// Forwards the source reader reference unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IMetadataQueryWriter CreateQueryWriterFromReader(PaintDotNet.Imaging.IMetadataQueryReader queryReader, PaintDotNet.Imaging.Vendor? preferredVendor = null) => InnerRef.CreateQueryWriterFromReader(queryReader, preferredVendor);

        /// <summary>
        /// keepAlive, the raw buffer pointer and stride are forwarded unchanged, and nothing here
        /// checks that pBuffer covers height rows of bufferStride bytes. dpiX and dpiY default to
        /// 96 only for callers typed as this class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe PaintDotNet.Imaging.IBitmap CreateSharedBitmap(object keepAlive, int width, int height, PaintDotNet.Imaging.PixelFormat pixelFormat, void* pBuffer, int bufferStride, double dpiX = 96, double dpiY = 96) => InnerRef.CreateSharedBitmap(keepAlive, width, height, pixelFormat, pBuffer, bufferStride, dpiX, dpiY);
    }
}
#endregion

#pragma warning restore format
