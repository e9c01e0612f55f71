/*
 * Wraps an IMetadataReaderInfo object reference in a class that itself implements
 * IMetadataReaderInfo, so the proxy can be used anywhere that interface is expected. Every method
 * and property getter forwards straight to InnerRef, which comes from the ObjectRefProxy base, and
 * returns its result unchanged. The proxy keeps no state of its own and adds no checks, so nulls,
 * exceptions and results from the wrapped object pass through as they are. Each forwarding member
 * is marked AggressiveInlining, which asks the JIT to inline the one-line call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

public class MetadataReaderInfoProxy
    : ObjectRefProxy<IMetadataReaderInfo>,
      IMetadataReaderInfo
{
    /// <summary>
    /// Hands both arguments to the base constructor; the proxy stores nothing else itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataReaderInfoProxy(IMetadataReaderInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataReader CreateInstance() => InnerRef.CreateInstance();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyList<MetadataPattern> GetPatterns(ContainerFormat containerFormat) => InnerRef.GetPatterns(containerFormat);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool MatchesPattern(ContainerFormat containerFormat, Stream stream) => InnerRef.MatchesPattern(containerFormat, stream);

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
