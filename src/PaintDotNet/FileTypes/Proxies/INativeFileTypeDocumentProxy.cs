/*
 * Wraps an INativeFileTypeDocument in a proxy that checks its own disposal state before forwarding
 * each read to the wrapped document: size, resolution, pixel format, layers, metadata, color
 * profile and context, and composite bitmaps. A non-generic factory casts a general IObjectRef to
 * the document interface. A second factory, generic over a pixel type, casts to the generic
 * document interface and builds the matching generic proxy. The returned layers, metadata and
 * bitmaps are the inner object's own results, not proxies made here.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class INativeFileTypeDocumentProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef is not a native file type document.
        return new INativeFileTypeDocumentProxy ((INativeFileTypeDocument)objectRef, proxyOptions);
    }
}

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable RS0026 // Published API should not have optional parameters
internal sealed class INativeFileTypeDocumentProxy
    : ObjectRefProxy <INativeFileTypeDocument>
    , INativeFileTypeDocument
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public INativeFileTypeDocumentProxy (INativeFileTypeDocument objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // The inner document is checked at construction, so a disposed document cannot be wrapped.
        objectRef.VerifyNotDisposed ();
    }

    /// <summary>
    /// GetColorProfile forwards directly, while TryGetColorProfile below returns a nullable result.
    /// The difference in behavior when no profile exists is decided by the inner document.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IColorProfile GetColorProfile ()
    {
        VerifyNotDisposed ();
        return this.InnerRef.GetColorProfile ();
    }

    public IFileTypeDocumentFactory Factory
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.Factory;
        }
    }

    public IReadOnlyFileTypeLayerList Layers
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            // The layer list is returned as the inner document provides it, so its lifetime
            // follows that document rather than this proxy.
            return InnerRef.Layers;
        }
    }

    public IReadOnlyFileTypeDocumentMetadata Metadata
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.Metadata;
        }
    }

    public PixelFormat PixelFormat
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.PixelFormat;
        }
    }

    public Resolution Resolution
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.Resolution;
        }
    }

    public SizeInt32 Size
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.Size;
        }
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IColorContext GetColorContext ()
    {
        VerifyNotDisposed ();
        return InnerRef.GetColorContext ();
    }

    /// <summary>
    /// The pixel format is passed by read-only reference with in, both into this method and on to
    /// the inner document.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeCompositeBitmap GetCompositeBitmap (in PixelFormat pixelFormat)
    {
        VerifyNotDisposed ();
        return InnerRef.GetCompositeBitmap (in pixelFormat);
    }

    /// <summary>
    /// The explicit interface member delegates to the public method, so both call paths share one
    /// disposal check and one forwarding call.
    /// </summary>
    IFileTypeCompositeBitmap IReadOnlyFileTypeDocument.GetCompositeBitmap (in PixelFormat pixelFormat) => GetCompositeBitmap (in pixelFormat);

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IColorProfile? TryGetColorProfile ()
    {
        VerifyNotDisposed ();
        return InnerRef.TryGetColorProfile ();
    }

    /// <summary>
    /// The Obsolete error flag makes direct calls fail to compile.
    /// </summary>
    [Obsolete ("", true)]
    void IInternalImpl.InternalImplementationOnly ()
    {
        VerifyNotDisposed ();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly ();
    }
}
#pragma warning restore IDE0060 // Remove unused parameter
#pragma warning restore RS0026 // Published API should not have optional parameters

/// <summary>
/// TPixel must be unmanaged and implement INaturalPixelInfo; the same constraint applies to the
/// generic document interface the factory casts to.
/// </summary>
internal sealed class INativeFileTypeDocumentProxyFactory <TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast to the generic document interface throws InvalidCastException if objectRef was
        // created for a different pixel type.
        return new INativeFileTypeDocumentProxy <TPixel> ((INativeFileTypeDocument<TPixel>)objectRef, proxyOptions);
    }
}
