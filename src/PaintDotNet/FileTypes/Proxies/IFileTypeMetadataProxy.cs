/*
 * A file-type metadata object is wrapped so that each forwarded call to InnerRef is preceded by
 * the proxy's VerifyNotDisposed. Lookups, cloning and ReplaceFrom pass straight through. The
 * Changed event instead attaches a wrapper that reports the proxy as sender. That wrapper is
 * recorded with the base class together with removeChangedHandler, which is the only code here
 * that detaches a handler from the inner event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeMetadataProxy
    : ObjectRefProxyWithEvents<IFileTypeMetadata>, IFileTypeMetadata
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeMetadataProxy(
        IFileTypeMetadata objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReplaceFrom(IReadOnlyFileTypeMetadata source)
    {
        VerifyNotDisposed();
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

    /// <summary>
    /// One static delegate is shared by all instances. It casts the stored delegate back to
    /// EventHandler, matching the EventHandler wrapper that this class's add accessor records.
    /// </summary>
    private static readonly Action<IReadOnlyFileTypeMetadata, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

    public event EventHandler? Changed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            // A null subscriber is dropped after the disposal check, so nothing is recorded or
            // attached for it.
            if (value is null)
            {
                return;
            }

            // The wrapper re-raises with this proxy as sender, so a subscriber sees the proxy it
            // subscribed to and not the inner object.
            EventHandler eventHandler =
                (_, e) => value(this, e);

            AddEventHandler(value, eventHandler, removeChangedHandler);
            InnerRef.Changed += eventHandler;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            // This accessor does not touch InnerRef.Changed itself. The caller's handler and
            // removeChangedHandler go to RemoveEventHandler.
            RemoveEventHandler(value, removeChangedHandler);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeMetadata Clone()
    {
        VerifyNotDisposed();
        return InnerRef.Clone();
    }

    /// <summary>
    /// The compiler picks between this overload and the one above by the declared type of the
    /// caller's out variable.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetSection(
        FileTypeMetadataSectionKind sectionKind,
        [NotNullWhen(true)] out IReadOnlyFileTypeMetadataSection? section)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetSection(sectionKind, out section);
    }

    //---- IInternalImpl

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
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
