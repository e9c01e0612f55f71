/*
 * Puts a wrapped IFormatConverterInfo behind a proxy whose constructor checks the wrapped object
 * once. CanConvert and CreateInstance are the working calls, and the remaining members are info
 * reads. Results come straight from InnerRef.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

// The proxy of IFormatConverterInfo, which IFormatConverterInfoProxyFactory hands out: each member
// checks disposal and then forwards to the wrapped converter info.
internal sealed class IFormatConverterInfoProxy
    : ObjectRefProxy<IFormatConverterInfo>, IFormatConverterInfo
{
    /// <summary>
    /// AggressiveInlining here and on each member asks the JIT to inline the forwarding.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFormatConverterInfoProxy(IFormatConverterInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public IReadOnlyList<PixelFormat> PixelFormats
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PixelFormats;
        }
    }

    /// <summary>
    /// Both formats are passed by in reference straight through, so the inner object reads the
    /// caller's values with no copy made here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool CanConvert(in PixelFormat srcPixelFormat, in PixelFormat dstPixelFormat)
    {
        VerifyNotDisposed();
        return InnerRef.CanConvert(in srcPixelFormat, in dstPixelFormat);
    }

    /// <summary>
    /// Every argument, the palette and threshold included, goes through unchanged, and the
    /// IBitmapSource that comes back is returned as is, not wrapped by this proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource CreateInstance(
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        IPalette palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
    {
        VerifyNotDisposed();
        return InnerRef.CreateInstance(source, in dstFormat, dither, palette, alphaThresholdPercent, paletteTranslate);
    }

    /// <summary>
    /// Author through Version mirror the component-info members of BitmapCodecInfoProxy.
    /// </summary>
    public string Author
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Author;
        }
    }

    public ImagingComponentID ComponentID
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ComponentID;
        }
    }

    public ImagingComponentType ComponentType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ComponentType;
        }
    }

    public string FriendlyName
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.FriendlyName;
        }
    }

    public ImagingComponentSigning SigningStatus
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SigningStatus;
        }
    }

    public string SpecificationVersion
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SpecificationVersion;
        }
    }

    public VendorID Vendor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Vendor;
        }
    }

    public string Version
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Version;
        }
    }

    /// <summary>
    /// An explicit implementation, reachable only through an IInternalImpl reference; Obsolete with
    /// error set to true makes code that names this member a compile error, yet the body still
    /// checks disposal and forwards.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
