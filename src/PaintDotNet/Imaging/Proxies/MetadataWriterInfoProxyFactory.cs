/*
 * Pairs a factory with a proxy for IMetadataWriterInfo. The factory's CreateProxy takes a general
 * IObjectRef, casts it to IMetadataWriterInfo, builds a MetadataWriterInfoProxy around it and
 * returns it as the base ObjectRefProxy type. The proxy forwards each member of the interface to
 * InnerRef from its ObjectRefProxy base. It adds no state, checks or caching of its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class MetadataWriterInfoProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The explicit cast throws InvalidCastException when objectRef does not implement
        // IMetadataWriterInfo, so this factory must only be given references of that interface; a
        // null objectRef passes the cast and goes on to the constructor.
        return new MetadataWriterInfoProxy((IMetadataWriterInfo)objectRef, proxyOptions);
    }
}

public class MetadataWriterInfoProxy
    : ObjectRefProxy<IMetadataWriterInfo>,
      IMetadataWriterInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataWriterInfoProxy(IMetadataWriterInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataWriter CreateInstance() => InnerRef.CreateInstance();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataHeader GetHeader(ContainerFormat containerFormat) => InnerRef.GetHeader(containerFormat);

    public IReadOnlyList<ContainerFormat> ContainerFormats { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ContainerFormats; }

    public MetadataFormat MetadataFormat { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.MetadataFormat; }

    public bool RequiresFixedSize { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.RequiresFixedSize; }

    public bool RequiresFullStream { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.RequiresFullStream; }

    public bool SupportsPadding { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.SupportsPadding; }

    public string Author { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Author; }

    public Guid ComponentGuid { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ComponentGuid; }

    public ComponentType ComponentType { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ComponentType; }

    public string FriendlyName { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.FriendlyName; }

    public ComponentSigning SigningStatus { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.SigningStatus; }

    public string SpecificationVersion { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.SpecificationVersion; }

    public Vendor Vendor { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Vendor; }

    public string Version { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Version; }
}
