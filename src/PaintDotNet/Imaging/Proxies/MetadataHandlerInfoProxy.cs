/*
 * Wraps imaging and metadata interface objects in proxy classes that pass each call on to the
 * wrapped object. Each sealed factory overrides CreateProxy: it casts the incoming IObjectRef to
 * one interface and gives it, with the proxy options, to the matching proxy's constructor, which
 * hands both to the ObjectRefProxy base. Every proxy member shown reads InnerRef and returns its
 * result unchanged, so property values, out parameters and InteropErrorInfo results come straight
 * from the wrapped object. The proxies keep no fields of their own.
 */
#nullable enable
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
namespace PaintDotNet.Imaging.Proxies;

/// <summary>
/// Pairs one interface with one proxy type; the base factory type lets callers create proxies
/// without knowing the concrete interface.
/// </summary>
internal sealed class ImagingFactoryInternalProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The explicit cast throws InvalidCastException when objectRef does not implement
        // IImagingFactoryInternal, so this factory must only receive references of that interface.
        return new ImagingFactoryInternalProxy((IImagingFactoryInternal)objectRef, proxyOptions);
    }
}

/// <summary>
/// Left unsealed, unlike its factory, so it can be derived from; it meets IImagingFactoryInternal
/// by delegating to InnerRef from the generic base.
/// </summary>
internal class ImagingFactoryInternalProxy
    : ObjectRefProxy<IImagingFactoryInternal>, IImagingFactoryInternal
{
    /// <summary>
    /// Passes the reference and options to the base unchanged; the proxy itself does no validation
    /// here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ImagingFactoryInternalProxy(IImagingFactoryInternal objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapSource CreateBufferedBitmap(IBitmapSource source, IBitmap buffer, int maxBufferHeightLog2)
    {
        // All three arguments pass through as given, so the proxy applies no range check to
        // maxBufferHeightLog2 and does not touch source or buffer.
        return InnerRef.CreateBufferedBitmap(source, buffer, maxBufferHeightLog2);
    }
}

internal sealed class MetadataBlockReaderProxyFactory : ObjectRefProxyFactory
{
    /// <summary>
    /// Inlining hint only; behaviour is the same cast-and-wrap step as the other factories.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // Throws InvalidCastException if objectRef is not an IMetadataBlockReader.
        return new MetadataBlockReaderProxy((IMetadataBlockReader)objectRef, proxyOptions);
    }
}

/// <summary>
/// Public while its factory is internal: outside code can name this type and call its public
/// constructor, but the factory stays inside this assembly.
/// </summary>
public class MetadataBlockReaderProxy
    : ObjectRefProxy<IMetadataBlockReader>, IMetadataBlockReader
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataBlockReaderProxy(IMetadataBlockReader objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    public ContainerFormat ContainerFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.ContainerFormat;
        }
    }

    public int Count
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Read from the wrapped object on every access and never cached, so it tracks that
            // object's current value.
            return InnerRef.Count;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetReaderByIndex(int index, out IMetadataReader reader)
    {
        // Failure comes back in the returned InteropErrorInfo rather than as an exception raised
        // by the proxy; reader holds whatever the wrapped call assigned.
        return InnerRef.TryGetReaderByIndex(index, out reader);
    }
}

internal sealed class MetadataBlockWriterProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // Throws InvalidCastException if objectRef is not an IMetadataBlockWriter.
        return new MetadataBlockWriterProxy((IMetadataBlockWriter)objectRef, proxyOptions);
    }
}

/// <summary>
/// Carries the same reader-side members as MetadataBlockReaderProxy next to its writer operations,
/// each forwarded the same way.
/// </summary>
public class MetadataBlockWriterProxy
    : ObjectRefProxy<IMetadataBlockWriter>, IMetadataBlockWriter
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataBlockWriterProxy(IMetadataBlockWriter objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddWriter(IMetadataWriter writer)
    {
        // The writer is forwarded as is; the proxy keeps no list of its own, so Count reflects
        // only what the wrapped object holds.
        InnerRef.AddWriter(writer);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeFromBlockReader(IMetadataBlockReader blockReader)
    {
        // The block reader is passed without unwrapping, even when it is itself one of these
        // proxies.
        InnerRef.InitializeFromBlockReader(blockReader);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RemoveWriterByIndex(int index)
    {
        // Returns nothing, so a bad index can reach the caller only through whatever the wrapped
        // call throws.
        InnerRef.RemoveWriterByIndex(index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetWriterByIndex(int index, IMetadataWriter writer)
    {
        // Same as RemoveWriterByIndex: no index check happens in the proxy.
        InnerRef.SetWriterByIndex(index, writer);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetWriterByIndex(int index, out IMetadataWriter writer)
    {
        // Unlike the void writer methods, this reports failure through the returned
        // InteropErrorInfo.
        return InnerRef.TryGetWriterByIndex(index, out writer);
    }

    public ContainerFormat ContainerFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.ContainerFormat;
        }
    }

    public int Count
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.Count;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetReaderByIndex(int index, out IMetadataReader reader)
    {
        return InnerRef.TryGetReaderByIndex(index, out reader);
    }
}

internal sealed class MetadataHandlerInfoProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // Throws InvalidCastException if objectRef is not an IMetadataHandlerInfo.
        return new MetadataHandlerInfoProxy((IMetadataHandlerInfo)objectRef, proxyOptions);
    }
}

/// <summary>
/// All thirteen properties are read-only pass-throughs, covering format traits and component
/// identity.
/// </summary>
public class MetadataHandlerInfoProxy
    : ObjectRefProxy<IMetadataHandlerInfo>, IMetadataHandlerInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataHandlerInfoProxy(IMetadataHandlerInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    public System.Collections.Generic.IReadOnlyList<ContainerFormat> ContainerFormats
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The proxy makes no copy of the list; the caller gets exactly what the wrapped object
            // returns.
            return InnerRef.ContainerFormats;
        }
    }

    public MetadataFormat MetadataFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.MetadataFormat;
        }
    }

    public bool RequiresFixedSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Each flag is fetched from the wrapped object on every read, with no caching.
            return InnerRef.RequiresFixedSize;
        }
    }

    public bool RequiresFullStream
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.RequiresFullStream;
        }
    }

    public bool SupportsPadding
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.SupportsPadding;
        }
    }

    public string Author
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Declared non-nullable, but the proxy adds no null check; the value is the wrapped
            // object's own.
            return InnerRef.Author;
        }
    }

    public Guid ComponentGuid
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.ComponentGuid;
        }
    }

    public ComponentType ComponentType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.ComponentType;
        }
    }

    public string FriendlyName
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.FriendlyName;
        }
    }

    public ComponentSigning SigningStatus
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.SigningStatus;
        }
    }

    public string SpecificationVersion
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.SpecificationVersion;
        }
    }

    public Vendor Vendor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.Vendor;
        }
    }

    public string Version
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.Version;
        }
    }
}

internal sealed class MetadataQueryReaderProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // Throws InvalidCastException if objectRef is not an IMetadataQueryReader.
        return new MetadataQueryReaderProxy((IMetadataQueryReader)objectRef, proxyOptions);
    }
}

public class MetadataQueryReaderProxy
    : ObjectRefProxy<IMetadataQueryReader>, IMetadataQueryReader
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataQueryReaderProxy(IMetadataQueryReader objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    public string Location
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.Location;
        }
    }

    public MetadataFormat MetadataFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.MetadataFormat;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetMetadataByName(string name, out object? value)
    {
        // value is declared nullable, so a null value alone does not separate success from
        // failure; the returned InteropErrorInfo carries that.
        return InnerRef.TryGetMetadataByName(name, out value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetNames(out System.Collections.Generic.IEnumerable<string> names)
    {
        // names is set by the wrapped call; the proxy neither copies nor enumerates the sequence.
        return InnerRef.TryGetNames(out names);
    }
}

internal sealed class MetadataQueryWriterProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // Throws InvalidCastException if objectRef is not an IMetadataQueryWriter.
        return new MetadataQueryWriterProxy((IMetadataQueryWriter)objectRef, proxyOptions);
    }
}

/// <summary>
/// Holds every IMetadataQueryReader-style member plus the two writing methods, all forwarded
/// unchanged.
/// </summary>
public class MetadataQueryWriterProxy
    : ObjectRefProxy<IMetadataQueryWriter>, IMetadataQueryWriter
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataQueryWriterProxy(IMetadataQueryWriter objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryRemoveMetadataByName(string name)
    {
        // The name is passed as given; the proxy does no lookup first.
        return InnerRef.TryRemoveMetadataByName(name);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TrySetMetadataByName(string name, object? value)
    {
        // A null value is forwarded too; how it is treated is up to the wrapped writer.
        return InnerRef.TrySetMetadataByName(name, value);
    }

    public string Location
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.Location;
        }
    }

    public MetadataFormat MetadataFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.MetadataFormat;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetMetadataByName(string name, out object? value)
    {
        return InnerRef.TryGetMetadataByName(name, out value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetNames(out System.Collections.Generic.IEnumerable<string> names)
    {
        return InnerRef.TryGetNames(out names);
    }
}

internal sealed class MetadataReaderProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // Throws InvalidCastException if objectRef is not an IMetadataReader.
        return new MetadataReaderProxy((IMetadataReader)objectRef, proxyOptions);
    }
}

public class MetadataReaderProxy
    : ObjectRefProxy<IMetadataReader>, IMetadataReader
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public MetadataReaderProxy(IMetadataReader objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    public int Count
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.Count;
        }
    }

    public IMetadataHandlerInfo? HandlerInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // May be null by its declared type, so callers must check before using it.
            return InnerRef.HandlerInfo;
        }
    }

    public MetadataFormat MetadataFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            return InnerRef.MetadataFormat;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetValue(object? schema, object? id, out object? value)
    {
        // schema and id are both nullable and passed through untouched.
        return InnerRef.TryGetValue(schema, id, out value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryGetValueByIndex(int index, out object? schema, out object? id, out object? value)
    {
        // All three out values come from one wrapped call, so they describe the same entry at that
        // index.
        return InnerRef.TryGetValueByIndex(index, out schema, out id, out value);
    }
}

internal sealed class MetadataReaderInfoProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // Throws InvalidCastException if objectRef is not an IMetadataReaderInfo.
        return new MetadataReaderInfoProxy((IMetadataReaderInfo)objectRef, proxyOptions);
    }
}
