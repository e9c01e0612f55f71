/*
 * Lets callers read a component's identity and version strings through a wrapper that refuses
 * every read once it has been disposed. Nothing is cached: each getter makes the disposal check on
 * the proxy and then asks the wrapped object again, so every value is the wrapped object's value
 * at the time of the read.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

// The proxy of IImagingComponentInfo, which IImagingComponentInfoProxyFactory hands out: the
// component members of IPixelFormatInfoProxy, each checking disposal and then forwarding.
internal sealed class IImagingComponentInfoProxy
    : ObjectRefProxy<IImagingComponentInfo>, IImagingComponentInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IImagingComponentInfoProxy(IImagingComponentInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The object passed in is checked, not the proxy, so construction fails at once when
        // handed an object that is already disposed, instead of failing later at the first read.
        objectRef.VerifyNotDisposed();
    }

    public string Author
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Every getter checks the proxy's own state first, so reads after the proxy is
            // disposed fail even if the wrapped object is still alive.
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
        // Forwarded after the same check, by calling the member through IInternalImpl on the
        // wrapped object.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
