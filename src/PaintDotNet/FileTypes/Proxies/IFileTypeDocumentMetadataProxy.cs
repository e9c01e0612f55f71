/*
 * Wraps a document metadata object in a proxy that calls VerifyNotDisposed on itself and then
 * forwards each member to the wrapped instance (InnerRef). The mutable members, the read-only
 * interface members and the Clone variants all reach the same inner object. Explicit interface
 * members cast InnerRef so the call reaches the inner object's implementation of that exact
 * interface. Sections and clones come back unwrapped. Changed handlers are wrapped so that
 * subscribers see the proxy as sender, and each wrapper is registered with the base class along
 * with one shared removal delegate.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeDocumentMetadataProxy
    : ObjectRefProxyWithEvents<IFileTypeDocumentMetadata>,
      IFileTypeDocumentMetadata
{
    /// <summary>
    /// One static instance serves every proxy, so no removal delegate is allocated per
    /// subscription. It casts the stored Delegate back to EventHandler, so only EventHandler
    /// wrappers may be registered with it.
    /// </summary>
    private static readonly Action<IReadOnlyFileTypeMetadata, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeDocumentMetadataProxy(
        IFileTypeDocumentMetadata objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object rather than the proxy, and runs only after the base
        // constructor has already stored the reference.
        objectRef.VerifyNotDisposed();
    }

    public IFileTypeCustomMetadata Custom
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Custom;
        }
    }

    public IFileTypeExifMetadata Exif
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Exif;
        }
    }

    public IFileTypeHdrMetadata Hdr
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Hdr;
        }
    }

    public IFileTypeIptcMetadata Iptc
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Iptc;
        }
    }

    public IFileTypeXmpMetadata Xmp
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Xmp;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReplaceFrom(IReadOnlyFileTypeDocumentMetadata source)
    {
        VerifyNotDisposed();
        InnerRef.ReplaceFrom(source);
    }

    IReadOnlyFileTypeCustomMetadata IReadOnlyFileTypeDocumentMetadata.Custom
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The cast selects the inner object's read-only Custom, which may be a separate
            // explicit implementation from the public Custom above.
            return ((IReadOnlyFileTypeDocumentMetadata)InnerRef).Custom;
        }
    }

    IReadOnlyFileTypeExifMetadata IReadOnlyFileTypeDocumentMetadata.Exif
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeDocumentMetadata)InnerRef).Exif;
        }
    }

    IReadOnlyFileTypeHdrMetadata IReadOnlyFileTypeDocumentMetadata.Hdr
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeDocumentMetadata)InnerRef).Hdr;
        }
    }
    
    IReadOnlyFileTypeIptcMetadata IReadOnlyFileTypeDocumentMetadata.Iptc
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeDocumentMetadata)InnerRef).Iptc;
        }
    }

    IReadOnlyFileTypeXmpMetadata IReadOnlyFileTypeDocumentMetadata.Xmp
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeDocumentMetadata)InnerRef).Xmp;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeDocumentMetadata Clone()
    {
        VerifyNotDisposed();
        // Returns whatever the inner object clones, without putting a new proxy around it.
        return InnerRef.Clone();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReplaceFrom(IReadOnlyFileTypeMetadata source)
    {
        VerifyNotDisposed();
        // Forwards the same way as the document-metadata overload. The static type of the argument
        // decides which overload runs.
        InnerRef.ReplaceFrom(source);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetSection(
        FileTypeMetadataSectionKind sectionKind,
        [NotNullWhen(true)] out IFileTypeMetadataSection? section)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetSection(sectionKind, out section);
    }

    public IReadOnlyList<FileTypeMetadataSectionKind> SectionKinds
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SectionKinds;
        }
    }

    public event EventHandler? Changed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            // A null handler is ignored, as adding null to a C# event also is.
            if (value is not null)
            {
                // Re-raises the event with this proxy as sender instead of the inner object, so
                // subscribers get the proxy back from the sender argument.
                EventHandler handler = (_eventSender, args) => value(this, args);
                // Records the caller's handler against its wrapper before subscribing, so the
                // wrapper is already tracked when it can first fire. removeChangedHandler is what
                // can later detach it from the inner object.
                AddEventHandler(value, handler, removeChangedHandler);
                InnerRef.Changed += handler;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            // Only the caller's handler, which may be null, is passed on. The wrapper created in
            // add is not held here, so detaching it rests with the base class and
            // removeChangedHandler.
            RemoveEventHandler(value, removeChangedHandler);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IFileTypeMetadata IReadOnlyFileTypeMetadata.Clone()
    {
        VerifyNotDisposed();
        return ((IReadOnlyFileTypeMetadata)InnerRef).Clone();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetSection(
        FileTypeMetadataSectionKind sectionKind,
        [NotNullWhen(true)] out IReadOnlyFileTypeMetadataSection? section)
    {
        VerifyNotDisposed();
        // Only the out parameter's type separates this read-only overload from the mutable
        // TryGetSection above. section is left exactly as the inner call sets it.
        return InnerRef.TryGetSection(sectionKind, out section);
    }

    [Obsolete(ObsoleteUtil.InternalImplementationOnlyMessage, error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // Because of error: true, any C# call to this member fails to compile. The body only
        // checks disposal and forwards the call.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    object ICloneable.Clone()
    {
        VerifyNotDisposed();
        return ((ICloneable)InnerRef).Clone();
    }
}
