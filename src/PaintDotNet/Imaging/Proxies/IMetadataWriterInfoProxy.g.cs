using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;
internal sealed class IMetadataWriterInfoProxy
    : ObjectRefProxy<IMetadataWriterInfo>, IMetadataWriterInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataWriterInfoProxy(IMetadataWriterInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataWriter CreateInstance()
    {
        VerifyNotDisposed();
        return InnerRef.CreateInstance();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataHeader GetHeader(in ContainerFormat containerFormat)
    {
        VerifyNotDisposed();
        return InnerRef.GetHeader(in containerFormat);
    }

    public IReadOnlyList<ContainerFormat> ContainerFormats
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IMetadataHandlerInfo)InnerRef).ContainerFormats;
        }
    }

    public string DeviceManufacturer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IMetadataHandlerInfo)InnerRef).DeviceManufacturer;
        }
    }

    public MetadataFormat MetadataFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IMetadataHandlerInfo)InnerRef).MetadataFormat;
        }
    }

    public bool RequiresFixedSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IMetadataHandlerInfo)InnerRef).RequiresFixedSize;
        }
    }

    public bool RequiresFullStream
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IMetadataHandlerInfo)InnerRef).RequiresFullStream;
        }
    }

    public bool SupportsPadding
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IMetadataHandlerInfo)InnerRef).SupportsPadding;
        }
    }

    public string Author
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IImagingComponentInfo)InnerRef).Author;
        }
    }

    public ImagingComponentID ComponentID
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IImagingComponentInfo)InnerRef).ComponentID;
        }
    }

    public ImagingComponentType ComponentType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IImagingComponentInfo)InnerRef).ComponentType;
        }
    }

    public string FriendlyName
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IImagingComponentInfo)InnerRef).FriendlyName;
        }
    }

    public ImagingComponentSigning SigningStatus
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IImagingComponentInfo)InnerRef).SigningStatus;
        }
    }

    public string SpecificationVersion
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IImagingComponentInfo)InnerRef).SpecificationVersion;
        }
    }

    public VendorID Vendor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IImagingComponentInfo)InnerRef).Vendor;
        }
    }

    public string Version
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IImagingComponentInfo)InnerRef).Version;
        }
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    MetadataHeader IMetadataWriterInfo.GetHeader(in ContainerFormat containerFormat) => GetHeader(in containerFormat);
}
