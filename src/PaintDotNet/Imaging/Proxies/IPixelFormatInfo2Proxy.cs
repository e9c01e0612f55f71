/*
 * Wraps a pixel-format description so that its layout facts (bits per pixel, channel count and
 * masks, numeric representation, transparency, color context) and its component identity can be
 * read only while the wrapper is undisposed. Every getter takes the same two steps, a disposal
 * check on the proxy and a read from InnerRef, with nothing cached between reads. The constructor
 * checks the wrapped object once, so a disposed one is rejected up front.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

// The proxy of IPixelFormatInfo2, which IPixelFormatInfo2ProxyFactory hands out: the same members as
// IPixelFormatInfoProxy, each checking disposal and then forwarding to the wrapped info.
internal sealed class IPixelFormatInfo2Proxy
    : ObjectRefProxy<IPixelFormatInfo2>, IPixelFormatInfo2
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPixelFormatInfo2Proxy(IPixelFormatInfo2 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the object being wrapped rather than the proxy, so wrapping a disposed object
        // fails here and not at the first read.
        objectRef.VerifyNotDisposed();
    }

    public int BitsPerPixel
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // No arithmetic happens here; any value, including 0, comes straight from the wrapped
            // info.
            VerifyNotDisposed();
            return InnerRef.BitsPerPixel;
        }
    }

    public int ChannelCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ChannelCount;
        }
    }

    public IReadOnlyList<IReadOnlyList<byte>> ChannelMasks
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The list from the wrapped object is handed out as is, neither wrapped nor copied
            // here, so the caller reads it directly and later disposal of the proxy does not guard
            // it.
            return InnerRef.ChannelMasks;
        }
    }

    public IColorContext ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The color context is likewise returned unwrapped: once a caller has it, reading it
            // does not go through this proxy's disposal check.
            return InnerRef.ColorContext;
        }
    }

    public PixelFormatNumericRepresentation NumericRepresentation
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.NumericRepresentation;
        }
    }

    public PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PixelFormat;
        }
    }

    public bool SupportsTransparency
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SupportsTransparency;
        }
    }

    /// <summary>
    /// From here on the members are those of IImagingComponentInfo, forwarded in the same
    /// check-then-read way as in IImagingComponentInfoProxy.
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

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // The check runs before the call is passed on through IInternalImpl, as it does for the
        // properties.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
