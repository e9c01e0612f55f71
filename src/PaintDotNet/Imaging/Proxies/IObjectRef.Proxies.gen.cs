/*
 * Wraps an IImagingComponentFactory in a proxy that stands in for it as both
 * IImagingComponentFactory and IImagingFactory. Each public member follows one pattern: run the
 * proxy's own disposed check, then forward the same arguments to InnerRef and return its result
 * untouched. The objects handed back therefore come straight from the wrapped factory and are not
 * wrapped here. The explicit interface members at the end route interface calls into those same
 * public methods, so every call reaches the wrapped factory through one checked path, whichever
 * type the caller holds. The constructor also checks the wrapped object once when the proxy is
 * built.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11;
using PaintDotNet.Direct3D11.Effects;
using PaintDotNet.Dxgi;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Jpeg;
// using PaintDotNet.Graphics.Text; (no such namespace: it would hide System.Drawing.Graphics in the PaintDotNet namespaces)
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.Windows;
using PaintDotNet.Windows;
using PaintDotNet.Windows.Direct2D1.Helpers;

#nullable enable

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// The base class is typed on IImagingComponentFactory, which fixes what InnerRef is. The
    /// interface list lets a proxy be passed wherever the wrapped factory, a plain IImagingFactory
    /// or a disposable object reference is expected.
    /// </summary>
    internal sealed class IImagingComponentFactoryProxy
        : ObjectRefProxy<IImagingComponentFactory>, IImagingComponentFactory, IImagingFactory, IObjectRef, IDisposable, IIsDisposed, IInternalImpl
    {
        /// <summary>
        /// The base constructor receives the wrapped factory and the options first. Only then does
        /// the wrapped object's own VerifyNotDisposed run, so its state is checked once at
        /// construction, on top of the per-call checks made on the proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public  IImagingComponentFactoryProxy(IImagingComponentFactory objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// AggressiveInlining asks the JIT to inline these thin wrappers, so each forward costs
        /// little beyond the disposed check and the call on InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPropertyBag2 CreateEncoderPropertyBag(IEnumerable<KeyValuePair<string, object?>> properties)
        {
            // Checking the proxy before touching InnerRef means a disposed proxy never forwards a
            // call. The properties sequence is passed through as given and is not enumerated or
            // copied here.
            VerifyNotDisposed();
            return InnerRef.CreateEncoderPropertyBag(properties);
        }

        /// <summary>
        /// The in parameters pass the format and the nullable vendor by read-only reference, and
        /// the forward uses in as well, so the structs are not copied at this layer. The defaults
        /// declared here (no vendor, Default options) apply only to calls made through the proxy's
        /// own type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataReader CreateMetadataReader(System.IO.Stream stream, in MetadataFormat metadataFormat, in VendorID? vendor = default, MetadataCreationOptions options = MetadataCreationOptions.Default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateMetadataReader(stream, in metadataFormat, in vendor, options);
        }

        /// <summary>
        /// Same shape as CreateMetadataReader, but keyed by a container format instead of a
        /// metadata format. The proxy never reads, seeks or closes the stream; it hands it over as
        /// the caller left it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataReader CreateMetadataReaderFromContainer(System.IO.Stream stream, in ContainerFormat containerFormat, in VendorID? vendor = default, MetadataCreationOptions options = MetadataCreationOptions.Default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateMetadataReaderFromContainer(stream, in containerFormat, in vendor, options);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataWriter CreateMetadataWriter(in MetadataFormat metadataFormat, in VendorID? vendor = default, MetadataCreationOptions options = MetadataCreationOptions.Default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateMetadataWriter(in metadataFormat, in vendor, options);
        }

        /// <summary>
        /// The reader is forwarded as is. The proxy does not check it for null or disposal, so any
        /// such rule belongs to the wrapped factory.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataWriter CreateMetadataWriterFromReader(IMetadataReader reader, in VendorID? vendor = default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateMetadataWriterFromReader(reader, in vendor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataQueryReader CreateQueryReaderFromBlockReader(IMetadataBlockReader blockReader)
        {
            VerifyNotDisposed();
            return InnerRef.CreateQueryReaderFromBlockReader(blockReader);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataQueryWriter CreateQueryWriterFromBlockWriter(IMetadataBlockWriter blockWriter)
        {
            VerifyNotDisposed();
            return InnerRef.CreateQueryWriterFromBlockWriter(blockWriter);
        }

        /// <summary>
        /// No explicit implementation is declared for ClonePalette, so any call to it, through the
        /// class or an interface, lands on this public method and gets the same check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette ClonePalette(IPalette palette)
        {
            VerifyNotDisposed();
            return InnerRef.ClonePalette(palette);
        }

        /// <summary>
        /// The CreateBitmap overloads come in two pairs: this pair takes only a size and a format,
        /// and the unsafe pair also takes a caller's buffer. Width and height are not range checked
        /// here; a width of 0 or -5 reaches the wrapped factory exactly as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmap(width, height, in pixelFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmap(width, height, in pixelFormat, options);
        }

        /// <summary>
        /// The pointer, stride and byte size go through unchanged. The proxy neither pins nor
        /// validates the buffer, so keeping it fixed and valid is left to the caller and the
        /// wrapped factory.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public   unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public   unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize, BitmapAllocationOptions options)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize, options);
        }

        /// <summary>
        /// The rectangle is copied by value and is not clamped to the source bounds here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource CreateBitmapClipper(IBitmapSource source, RectInt32 rect)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmapClipper(source, rect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource CreateBitmapFlipRotator(IBitmapSource source, BitmapTransformOptions options)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmapFlipRotator(source, options);
        }

        /// <summary>
        /// The native handles are forwarded untouched. The proxy takes no ownership of them and
        /// frees nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap CreateBitmapFromHBitmap(nint hBitmap, nint hPalette, BitmapAlphaChannelOption option)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmapFromHBitmap(hBitmap, hPalette, option);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmap CreateBitmapFromHIcon(nint hIcon)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmapFromHIcon(hIcon);
        }

        /// <summary>
        /// For a 100x50 source and a 200x100 request, the proxy adds only the disposed check; the
        /// sizes and the mode reach the wrapped factory unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource CreateBitmapScaler(IBitmapSource source, int dstWidth, int dstHeight, BitmapInterpolationMode mode)
        {
            VerifyNotDisposed();
            return InnerRef.CreateBitmapScaler(source, dstWidth, dstHeight, mode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorContext CreateColorContext()
        {
            VerifyNotDisposed();
            return InnerRef.CreateColorContext();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorContext CreateColorContext(ExifColorSpace exifColorSpace)
        {
            VerifyNotDisposed();
            return InnerRef.CreateColorContext(exifColorSpace);
        }

        /// <summary>
        /// The span is a view of the caller's bytes and is passed on without a copy, so those bytes
        /// are only read during this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorContext CreateColorContext(ReadOnlySpan<byte> profileBytes)
        {
            VerifyNotDisposed();
            return InnerRef.CreateColorContext(profileBytes);
        }

        /// <summary>
        /// The annotations let sourceContext be null but not dstContext. Neither is checked here,
        /// and the destination format goes by read-only reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource CreateColorTransformedBitmap(IBitmapSource source, IColorContext? sourceContext, IColorContext dstContext, in PixelFormat dstPixelFormat)
        {
            VerifyNotDisposed();
            return InnerRef.CreateColorTransformedBitmap(source, sourceContext, dstContext, in dstPixelFormat);
        }

        /// <summary>
        /// This method is not an iterator, so the disposed check runs when it is called, not on
        /// first MoveNext. Enumerating the result later goes straight to the wrapped factory's
        /// sequence with no further check from this proxy. If no options are given, BuiltInOnly is
        /// used.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerable<IImagingComponentInfo> CreateComponentEnumerator(ImagingComponentType componentTypes, ImagingComponentEnumerateOptions options = ImagingComponentEnumerateOptions.BuiltInOnly)
        {
            VerifyNotDisposed();
            return InnerRef.CreateComponentEnumerator(componentTypes, options);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImagingComponentInfo CreateComponentInfo(in ImagingComponentID componentID)
        {
            VerifyNotDisposed();
            return InnerRef.CreateComponentInfo(in componentID);
        }

        /// <summary>
        /// Called with only a stream, this passes MetadataCacheOnDemand and null for both the
        /// container format and the vendor.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapDecoder CreateDecoder(System.IO.Stream stream, BitmapDecodeOptions metadataOptions = BitmapDecodeOptions.MetadataCacheOnDemand, in ContainerFormat? containerFormat = default, in VendorID? preferredVendor = default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateDecoder(stream, metadataOptions, in containerFormat, in preferredVendor);
        }

        /// <summary>
        /// This overload takes no stream; only the container format and the optional vendor are
        /// forwarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapDecoder CreateDecoder(in ContainerFormat containerFormat, in VendorID? preferredVendor = default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateDecoder(in containerFormat, in preferredVendor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapDecoderInfo CreateDecoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor = default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateDecoderInfo(in containerFormat, in preferredVendor);
        }

        /// <summary>
        /// Both CreateEncoder overloads require a container format, whereas CreateDecoder with a
        /// stream leaves it optional.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapEncoder CreateEncoder(System.IO.Stream stream, in ContainerFormat containerFormat, in VendorID? preferredVendor = default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateEncoder(stream, in containerFormat, in preferredVendor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapEncoder CreateEncoder(in ContainerFormat containerFormat, in VendorID? preferredVendor = default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateEncoder(in containerFormat, in preferredVendor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapEncoderInfo CreateEncoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor = default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateEncoderInfo(in containerFormat, in preferredVendor);
        }

        /// <summary>
        /// This method and the next take an existing decoder or frame decode and forward it
        /// untouched; nothing here checks whether it was disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFastMetadataEncoder CreateFastMetadataEncoderFromDecoder(IBitmapDecoder decoder)
        {
            VerifyNotDisposed();
            return InnerRef.CreateFastMetadataEncoderFromDecoder(decoder);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFastMetadataEncoder CreateFastMetadataEncoderFromFrameDecode(IBitmapFrameDecode frameDecode)
        {
            VerifyNotDisposed();
            return InnerRef.CreateFastMetadataEncoderFromFrameDecode(frameDecode);
        }

        /// <summary>
        /// All six arguments pass through in order. Neither alphaThresholdPercent nor a null
        /// palette is checked here, so a value such as 150.0 reaches the wrapped factory as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource CreateFormatConvertedBitmap(IBitmapSource source, in PixelFormat dstFormat, BitmapDitherType dither, IPalette? palette, double alphaThresholdPercent, BitmapPaletteType paletteTranslate)
        {
            VerifyNotDisposed();
            return InnerRef.CreateFormatConvertedBitmap(source, in dstFormat, dither, palette, alphaThresholdPercent, paletteTranslate);
        }

        /// <summary>
        /// This is the only member here that takes a Direct2D device, and it is forwarded as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageEncoder CreateImageEncoder(PaintDotNet.Direct2D1.IDevice device)
        {
            VerifyNotDisposed();
            return InnerRef.CreateImageEncoder(device);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette CreatePalette()
        {
            VerifyNotDisposed();
            return InnerRef.CreatePalette();
        }

        /// <summary>
        /// The palette overloads differ only in their source: empty, a predefined type, an explicit
        /// color span, or a bitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette CreatePalette(BitmapPaletteType paletteType, bool addTransparentColor)
        {
            VerifyNotDisposed();
            return InnerRef.CreatePalette(paletteType, addTransparentColor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette CreatePalette(ReadOnlySpan<ColorBgra32> colors)
        {
            VerifyNotDisposed();
            return InnerRef.CreatePalette(colors);
        }

        /// <summary>
        /// colorCount is not range checked here, so 0 or a negative count is forwarded as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette CreatePaletteFromBitmap(IBitmapSource bitmap, int colorCount, bool addTransparentColor)
        {
            VerifyNotDisposed();
            return InnerRef.CreatePaletteFromBitmap(bitmap, colorCount, addTransparentColor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataQueryWriter CreateQueryWriter(in MetadataFormat metadataFormat, in VendorID? preferredVendor = default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateQueryWriter(in metadataFormat, in preferredVendor);
        }

        /// <summary>
        /// The query reader is forwarded unchanged. The vendor defaults to null only when this
        /// method is called through the proxy's own type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataQueryWriter CreateQueryWriterFromReader(IMetadataQueryReader queryReader, in VendorID? preferredVendor = default)
        {
            VerifyNotDisposed();
            return InnerRef.CreateQueryWriterFromReader(queryReader, in preferredVendor);
        }

        #pragma warning disable 0809
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
        #pragma warning restore 0809

        /// <summary>
        /// The explicit implementations below add no logic; each calls the public member of the
        /// same shape, so interface callers get the same disposed check and forward. They declare
        /// no defaults, so a caller holding the interface type gets the interface's defaults rather
        /// than the ones on the public members.
        /// </summary>
        IMetadataReader IImagingComponentFactory.CreateMetadataReader(System.IO.Stream stream, in MetadataFormat metadataFormat, in VendorID? vendor, MetadataCreationOptions options)
            => CreateMetadataReader(stream, in metadataFormat, in vendor, options);

        IMetadataReader IImagingComponentFactory.CreateMetadataReaderFromContainer(System.IO.Stream stream, in ContainerFormat containerFormat, in VendorID? vendor, MetadataCreationOptions options)
            => CreateMetadataReaderFromContainer(stream, in containerFormat, in vendor, options);

        IMetadataWriter IImagingComponentFactory.CreateMetadataWriter(in MetadataFormat metadataFormat, in VendorID? vendor, MetadataCreationOptions options)
            => CreateMetadataWriter(in metadataFormat, in vendor, options);

        IMetadataWriter IImagingComponentFactory.CreateMetadataWriterFromReader(IMetadataReader reader, in VendorID? vendor)
            => CreateMetadataWriterFromReader(reader, in vendor);

        /// <summary>
        /// IImagingFactory members are mapped the same way. The pointer overloads need the unsafe
        /// modifier because their signatures contain void*.
        /// </summary>
        IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat)
            => CreateBitmap(width, height, in pixelFormat);

        IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options)
            => CreateBitmap(width, height, in pixelFormat, options);

        unsafe IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize)
            => CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize);

        unsafe IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize, BitmapAllocationOptions options)
            => CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize, options);

        IBitmapSource IImagingFactory.CreateColorTransformedBitmap(IBitmapSource source, IColorContext? sourceContext, IColorContext dstContext, in PixelFormat dstPixelFormat)
            => CreateColorTransformedBitmap(source, sourceContext, dstContext, in dstPixelFormat);

        IImagingComponentInfo IImagingFactory.CreateComponentInfo(in ImagingComponentID componentID)
            => CreateComponentInfo(in componentID);

        /// <summary>
        /// The nullable container format stays a read-only reference from the interface call,
        /// through the public method, to the wrapped factory.
        /// </summary>
        IBitmapDecoder IImagingFactory.CreateDecoder(System.IO.Stream stream, BitmapDecodeOptions metadataOptions, in ContainerFormat? containerFormat, in VendorID? preferredVendor)
            => CreateDecoder(stream, metadataOptions, in containerFormat, in preferredVendor);

        IBitmapDecoder IImagingFactory.CreateDecoder(in ContainerFormat containerFormat, in VendorID? preferredVendor)
            => CreateDecoder(in containerFormat, in preferredVendor);

        IBitmapDecoderInfo IImagingFactory.CreateDecoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor)
            => CreateDecoderInfo(in containerFormat, in preferredVendor);

        IBitmapEncoder IImagingFactory.CreateEncoder(System.IO.Stream stream, in ContainerFormat containerFormat, in VendorID? preferredVendor)
            => CreateEncoder(stream, in containerFormat, in preferredVendor);

        IBitmapEncoder IImagingFactory.CreateEncoder(in ContainerFormat containerFormat, in VendorID? preferredVendor)
            => CreateEncoder(in containerFormat, in preferredVendor);

        IBitmapEncoderInfo IImagingFactory.CreateEncoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor)
            => CreateEncoderInfo(in containerFormat, in preferredVendor);

        IBitmapSource IImagingFactory.CreateFormatConvertedBitmap(IBitmapSource source, in PixelFormat dstFormat, BitmapDitherType dither, IPalette? palette, double alphaThresholdPercent, BitmapPaletteType paletteTranslate)
            => CreateFormatConvertedBitmap(source, in dstFormat, dither, palette, alphaThresholdPercent, paletteTranslate);

        IMetadataQueryWriter IImagingFactory.CreateQueryWriter(in MetadataFormat metadataFormat, in VendorID? preferredVendor)
            => CreateQueryWriter(in metadataFormat, in preferredVendor);

        /// <summary>
        /// A member added to either interface needs an implementation in this class. Following the
        /// pattern, that means a public method that checks and forwards, plus an explicit line here
        /// if the member is mapped like these.
        /// </summary>
        IMetadataQueryWriter IImagingFactory.CreateQueryWriterFromReader(IMetadataQueryReader queryReader, in VendorID? preferredVendor)
            => CreateQueryWriterFromReader(queryReader, in preferredVendor);
    }
}

#nullable restore
