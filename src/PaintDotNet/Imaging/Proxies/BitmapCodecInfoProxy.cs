/*
 * Wraps an IBitmapCodecInfo so that each read runs the proxy's own disposal check before reading
 * InnerRef, then returns the inner value unchanged. The constructor hands the wrapped object and
 * options to ObjectRefProxy and checks the wrapped object once at creation. After that, only the
 * proxy itself is checked on each call.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

/// <summary>
/// Forwards every IBitmapCodecInfo member, and those of IImagingComponentInfo that it inherits, to
/// the wrapped codec info after checking that the proxy is not disposed; BitmapCodecInfoProxyFactory
/// creates it.
/// </summary>
internal sealed class BitmapCodecInfoProxy
    : ObjectRefProxy<IBitmapCodecInfo>,
    IBitmapCodecInfo
{
    /// <summary>
    /// AggressiveInlining on the constructor and every accessor asks the JIT to inline these
    /// one-line forwards.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitmapCodecInfoProxy(
        IBitmapCodecInfo objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// ColorManagementVersion through SupportsMultiframe are the codec-specific members, all
    /// getter-only, so the proxy gives no way to change the wrapped info.
    /// </summary>
    public string ColorManagementVersion
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The check must stay before InnerRef is read; a member that skipped it would reach
            // the wrapped object through a disposed proxy.
            VerifyNotDisposed();
            return InnerRef.ColorManagementVersion;
        }
    }

    public ContainerFormat ContainerFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ContainerFormat;
        }
    }

    public string DeviceManufacturer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.DeviceManufacturer;
        }
    }

    /// <summary>
    /// The lists are returned as the inner object gives them; the proxy adds no copy or wrapper of
    /// its own.
    /// </summary>
    public IReadOnlyList<string> DeviceModels
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.DeviceModels;
        }
    }

    public IReadOnlyList<string> FileExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.FileExtensions;
        }
    }

    public IReadOnlyList<string> MimeTypes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.MimeTypes;
        }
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

    public bool SupportsAnimation
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SupportsAnimation;
        }
    }

    public bool SupportsChromaKey
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SupportsChromaKey;
        }
    }

    public bool SupportsLossless
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SupportsLossless;
        }
    }

    public bool SupportsMultiframe
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SupportsMultiframe;
        }
    }

    /// <summary>
    /// Author through Version are the component-info members, forwarded exactly as in
    /// IFormatConverterInfoProxy.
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
    /// The only method: mimeType goes to the inner object unchanged, so matching rules and null
    /// handling are those of the wrapped codec info.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool MatchesMimeType(string mimeType)
    {
        VerifyNotDisposed();
        return InnerRef.MatchesMimeType(mimeType);
    }
}
