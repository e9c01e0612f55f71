/*
 * Forwards each query about an image encoder component to a wrapped encoder-info object, after
 * first running the proxy's VerifyNotDisposed check. Every property and method follows the same
 * two-step pattern. Results come back unchanged from the inner object, including the encoders made
 * by both CreateInstance overloads, which are not wrapped here. The constructor checks the wrapped
 * object once, and later calls check only the proxy.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBitmapEncoderInfoProxy
    : ObjectRefProxy<IBitmapEncoderInfo>,
    IBitmapEncoderInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapEncoderInfoProxy(
        IBitmapEncoderInfo objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor has already run at this point, so the reference is stored before
        // the wrapped object is checked.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapEncoder CreateInstance()
    {
        // Checking first means a disposed proxy stops here instead of asking the inner object for
        // a new encoder.
        VerifyNotDisposed();
        return InnerRef.CreateInstance();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapEncoder CreateInstance(Stream stream)
    {
        VerifyNotDisposed();
        // The stream goes to the inner object exactly as given; this overload does no null or
        // position handling of its own.
        return InnerRef.CreateInstance(stream);
    }

    public string ColorManagementVersion
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Strings come straight from the inner object, so any null or empty value it reports
            // reaches the caller unchanged.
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

    public IReadOnlyList<string> DeviceModels
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Device models, file extensions, MIME types and pixel formats are returned exactly as
            // the inner object supplies them; the proxy makes no copy.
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
            // This flag and the three below it are read from the inner object on every access;
            // nothing is cached in the proxy.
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool MatchesMimeType(string mimeType)
    {
        VerifyNotDisposed();
        // Matching is done entirely by the inner object, so case handling and null input behave as
        // it defines them.
        return InnerRef.MatchesMimeType(mimeType);
    }

    public string Author
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The remaining properties, through Version, follow the same check-then-forward
            // pattern and do not translate the returned values.
            return InnerRef.Author;
        }
    }

    public ImagingComponentID ComponentID
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The ID is returned as the inner object reports it; the proxy does no lookup or
            // mapping.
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
        // Casting to IInternalImpl reaches the inner object's implementation even when that object
        // also declares the member explicitly.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
