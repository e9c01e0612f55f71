/*
 * Wraps an imaging factory reference and exposes the same factory interface, forwarding each call
 * to the wrapped object held in InnerRef. Every public member first calls VerifyNotDisposed on the
 * proxy, then calls the same member on the inner factory with the arguments unchanged and returns
 * its result as is. Calls made through the IImagingFactory interface land first in the explicit
 * implementations, which hand off to the public overloads, so the check and the forwarding are
 * written in one place per member. The constructor checks the wrapped reference once while the
 * proxy is being built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

#pragma warning disable IDE1006

/// <summary>
/// Sealed proxy that derives from the generic object-reference proxy base for the factory interface
/// and also implements that interface, so an instance can stand wherever an IImagingFactory is
/// expected.
/// </summary>
internal sealed class IImagingFactoryProxy
    : ObjectRefProxy<IImagingFactory>,
      IImagingFactory
{
    /// <summary>
    /// AggressiveInlining asks the JIT to inline these thin wrappers, so going through the proxy
    /// costs little more than calling the inner factory directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IImagingFactoryProxy(IImagingFactory objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base initializer has already run with objectRef when this line executes; the check
        // is made on the wrapped object rather than the proxy, and if it throws, construction
        // fails and the caller gets no proxy.
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// Explicit implementations cannot be reached through a class-typed reference, so
    /// this.CreateBitmap binds to the public overload below instead of recursing into itself; calls
    /// through IImagingFactory map here first because explicit implementations take precedence in
    /// interface mapping.
    /// </summary>
    IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat)
    {
        return this.CreateBitmap(width, height, in pixelFormat);
    }

    IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options)
    {
        return this.CreateBitmap(width, height, in pixelFormat, options);
    }

    /// <summary>
    /// The raw buffer pointer, stride and size reach the public overload untouched; nothing in the
    /// proxy compares the stride and height against bufferSize.
    /// </summary>
    unsafe IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize)
    {
        return this.CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize);
    }

    unsafe IBitmap IImagingFactory.CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize, BitmapAllocationOptions options)
    {
        return this.CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize, options);
    }

    IBitmapSource IImagingFactory.CreateColorTransformedBitmap(IBitmapSource source, IColorContext sourceContext, IColorContext dstContext, in PixelFormat dstPixelFormat)
    {
        return this.CreateColorTransformedBitmap(source, sourceContext, dstContext, in dstPixelFormat);
    }

    IImagingComponentInfo IImagingFactory.CreateComponentInfo(in ImagingComponentID componentID)
    {
        return this.CreateComponentInfo(in componentID);
    }

    /// <summary>
    /// Default argument values are taken from the static type at the call site, so the defaults
    /// declared on the public CreateDecoder below apply only to calls made through
    /// IImagingFactoryProxy, not to calls made through IImagingFactory.
    /// </summary>
    IBitmapDecoder IImagingFactory.CreateDecoder(Stream stream, BitmapDecodeOptions metadataOptions, in ContainerFormat? containerFormat, in VendorID? preferredVendor)
    {
        return this.CreateDecoder(stream, metadataOptions, in containerFormat, in preferredVendor);
    }

    IBitmapDecoder IImagingFactory.CreateDecoder(in ContainerFormat containerFormat, in VendorID? preferredVendor)
    {
        return this.CreateDecoder(in containerFormat, in preferredVendor);
    }

    IBitmapDecoderInfo IImagingFactory.CreateDecoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor)
    {
        return this.CreateDecoderInfo(in containerFormat, in preferredVendor);
    }

    IBitmapEncoder IImagingFactory.CreateEncoder(Stream stream, in ContainerFormat containerFormat, in VendorID? preferredVendor)
    {
        return this.CreateEncoder(stream, in containerFormat, in preferredVendor);
    }

    IBitmapEncoder IImagingFactory.CreateEncoder(in ContainerFormat containerFormat, in VendorID? preferredVendor)
    {
        return this.CreateEncoder(in containerFormat, in preferredVendor);
    }

    IBitmapEncoderInfo IImagingFactory.CreateEncoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor)
    {
        return this.CreateEncoderInfo(in containerFormat, in preferredVendor);
    }

    /// <summary>
    /// The dither type, palette, alpha threshold and palette translation are passed on as given;
    /// the proxy does not clamp alphaThresholdPercent or check palette against dstFormat.
    /// </summary>
    IBitmapSource IImagingFactory.CreateFormatConvertedBitmap(IBitmapSource source, in PixelFormat dstFormat, BitmapDitherType dither, IPalette palette, double alphaThresholdPercent, BitmapPaletteType paletteTranslate)
    {
        return this.CreateFormatConvertedBitmap(source, in dstFormat, dither, palette, alphaThresholdPercent, paletteTranslate);
    }

    IMetadataQueryWriter IImagingFactory.CreateQueryWriter(in MetadataFormat metadataFormat, in VendorID? preferredVendor)
    {
        return this.CreateQueryWriter(in metadataFormat, in preferredVendor);
    }

    IMetadataQueryWriter IImagingFactory.CreateQueryWriterFromReader(IMetadataQueryReader queryReader, in VendorID? preferredVendor)
    {
        return this.CreateQueryWriterFromReader(queryReader, in preferredVendor);
    }

    /// <summary>
    /// Every public member repeats this pattern: the check on the proxy runs before InnerRef is
    /// touched, and the inner factory's result is returned directly, without being wrapped in
    /// another proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette ClonePalette(IPalette palette)
    {
        this.VerifyNotDisposed();
        return InnerRef.ClonePalette(palette);
    }

    /// <summary>
    /// Each CreateBitmap overload passes width, height and the pixel format on exactly as received;
    /// no size check happens here, so zero or negative dimensions reach the inner factory.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateBitmap(width, height, in pixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateBitmap(width, height, in pixelFormat, options);
    }

    /// <summary>
    /// The proxy neither allocates nor validates the caller's buffer; the pointer is handed to the
    /// inner factory as received.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize, BitmapAllocationOptions options)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize, options);
    }

    /// <summary>
    /// rect is passed on as received and is not intersected with the bounds of source here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource CreateBitmapClipper(IBitmapSource source, RectInt32 rect)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateBitmapClipper(source, rect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource CreateBitmapFlipRotator(IBitmapSource source, BitmapTransformOptions options)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateBitmapFlipRotator(source, options);
    }

    /// <summary>
    /// hBitmap and hPalette are native handles carried as nint; the proxy forwards them without
    /// checking them for zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmap CreateBitmapFromHBitmap(nint hBitmap, nint hPalette, BitmapAlphaChannelOption option)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateBitmapFromHBitmap(hBitmap, hPalette, option);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmap CreateBitmapFromHIcon(nint hIcon)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateBitmapFromHIcon(hIcon);
    }

    /// <summary>
    /// dstWidth, dstHeight and the interpolation mode go through unchanged, so any handling of zero
    /// or negative target sizes is left to the inner factory.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource CreateBitmapScaler(IBitmapSource source, int dstWidth, int dstHeight, BitmapInterpolationMode mode)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateBitmapScaler(source, dstWidth, dstHeight, mode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IColorContext CreateColorContext()
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateColorContext();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IColorContext CreateColorContext(ExifColorSpace exifColorSpace)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateColorContext(exifColorSpace);
    }

    /// <summary>
    /// ReadOnlySpan is a ref struct, so the proxy can forward it but cannot store it; an empty span
    /// is passed on as is.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IColorContext CreateColorContext(ReadOnlySpan<byte> profileBytes)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateColorContext(profileBytes);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource CreateColorTransformedBitmap(IBitmapSource source, IColorContext sourceContext, IColorContext dstContext, in PixelFormat dstPixelFormat)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateColorTransformedBitmap(source, sourceContext, dstContext, in dstPixelFormat);
    }

    /// <summary>
    /// The default of BuiltInOnly applies only when the call goes through this class type; the
    /// sequence comes from the inner factory, and the disposal check covers only the moment of this
    /// call, not a later enumeration of the returned sequence.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEnumerable<IImagingComponentInfo> CreateComponentEnumerator(ImagingComponentType componentTypes, ImagingComponentEnumerateOptions options = ImagingComponentEnumerateOptions.BuiltInOnly)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateComponentEnumerator(componentTypes, options);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IImagingComponentInfo CreateComponentInfo(in ImagingComponentID componentID)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateComponentInfo(in componentID);
    }

    /// <summary>
    /// A null containerFormat or preferredVendor is forwarded unchanged rather than replaced with a
    /// value here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapDecoder CreateDecoder(Stream stream, BitmapDecodeOptions metadataOptions = BitmapDecodeOptions.MetadataCacheOnDemand, in ContainerFormat? containerFormat = null, in VendorID? preferredVendor = null)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateDecoder(stream, metadataOptions, in containerFormat, in preferredVendor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapDecoder CreateDecoder(in ContainerFormat containerFormat, in VendorID? preferredVendor = null)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateDecoder(in containerFormat, in preferredVendor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapDecoderInfo CreateDecoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor = null)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateDecoderInfo(in containerFormat, in preferredVendor);
    }

    /// <summary>
    /// The stream is handed to the inner factory; the proxy itself does not open, reposition or
    /// dispose it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapEncoder CreateEncoder(Stream stream, in ContainerFormat containerFormat, in VendorID? preferredVendor = null)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateEncoder(stream, in containerFormat, in preferredVendor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapEncoder CreateEncoder(in ContainerFormat containerFormat, in VendorID? preferredVendor = null)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateEncoder(in containerFormat, in preferredVendor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapEncoderInfo CreateEncoderInfo(in ContainerFormat containerFormat, in VendorID? preferredVendor = null)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateEncoderInfo(in containerFormat, in preferredVendor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFastMetadataEncoder CreateFastMetadataEncoderFromDecoder(IBitmapDecoder decoder)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateFastMetadataEncoderFromDecoder(decoder);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFastMetadataEncoder CreateFastMetadataEncoderFromFrameDecode(IBitmapFrameDecode frameDecode)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateFastMetadataEncoderFromFrameDecode(frameDecode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource CreateFormatConvertedBitmap(IBitmapSource source, in PixelFormat dstFormat, BitmapDitherType dither, IPalette palette, double alphaThresholdPercent, BitmapPaletteType paletteTranslate)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateFormatConvertedBitmap(source, in dstFormat, dither, palette, alphaThresholdPercent, paletteTranslate);
    }

    /// <summary>
    /// The device parameter is fully qualified with PaintDotNet.Direct2D1 because that namespace is
    /// not imported at the top of this file.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IImageEncoder CreateImageEncoder(PaintDotNet.Direct2D1.IDevice device)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateImageEncoder(device);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette CreatePalette()
    {
        this.VerifyNotDisposed();
        return InnerRef.CreatePalette();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette CreatePalette(BitmapPaletteType paletteType, bool addTransparentColor)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreatePalette(paletteType, addTransparentColor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette CreatePalette(ReadOnlySpan<ColorBgra32> colors)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreatePalette(colors);
    }

    /// <summary>
    /// colorCount and addTransparentColor are forwarded without a range check in the proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette CreatePaletteFromBitmap(IBitmapSource bitmap, int colorCount, bool addTransparentColor)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreatePaletteFromBitmap(bitmap, colorCount, addTransparentColor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataQueryWriter CreateQueryWriter(in MetadataFormat metadataFormat, in VendorID? preferredVendor = null)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateQueryWriter(in metadataFormat, in preferredVendor);
    }

    /// <summary>
    /// queryReader is forwarded as given, so if it is itself a proxy the inner factory receives the
    /// proxy, not the object behind it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataQueryWriter CreateQueryWriterFromReader(IMetadataQueryReader queryReader, in VendorID? preferredVendor = null)
    {
        this.VerifyNotDisposed();
        return InnerRef.CreateQueryWriterFromReader(queryReader, in preferredVendor);
    }

    /// <summary>
    /// After the disposal check, InnerRef is cast to IInternalImpl and the same member is called on
    /// it; the cast throws InvalidCastException if the inner object does not implement that
    /// interface.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
