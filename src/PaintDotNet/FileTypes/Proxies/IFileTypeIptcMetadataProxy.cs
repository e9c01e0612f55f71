/*
 * Lets callers use a file type's IPTC metadata section through an ObjectRefProxyWithEvents instead
 * of the object itself, and supplies the factory that builds such proxies from an IObjectRef.
 * Reads, snapshots, cloning, enumeration and transaction creation each check the proxy with
 * VerifyNotDisposed and then forward to InnerRef. The Changed event is the only part with extra
 * logic. Each subscriber gets its own wrapper handler, which is recorded with the base class
 * together with the static removeChangedHandler.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

/// <summary>
/// CreateProxy casts the IObjectRef directly, so it throws InvalidCastException when the object
/// does not implement IFileTypeIptcMetadata.
/// </summary>
internal sealed class IFileTypeIptcMetadataProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IFileTypeIptcMetadataProxy((IFileTypeIptcMetadata)objectRef, proxyOptions);
}

internal sealed class IFileTypeIptcMetadataProxy
    : ObjectRefProxyWithEvents<IFileTypeIptcMetadata>,
      IFileTypeIptcMetadata
{
    /// <summary>
    /// A shared, stateless callback that unsubscribes a handler from a section's Changed event. Its
    /// cast assumes the delegate is an EventHandler, which holds for the wrappers built in the add
    /// accessor.
    /// </summary>
    private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeIptcMetadataProxy(IFileTypeIptcMetadata objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeIptcMetadataTransaction CreateTransaction()
    {
        VerifyNotDisposed();
        return InnerRef.CreateTransaction();
    }

    /// <summary>
    /// Casting InnerRef to the base section interface makes this call go to the inner object's
    /// IFileTypeMetadataSection.CreateTransaction rather than to the typed method above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IFileTypeMetadataSectionTransaction IFileTypeMetadataSection.CreateTransaction()
    {
        VerifyNotDisposed();
        return ((IFileTypeMetadataSection)InnerRef).CreateTransaction();
    }
    /// <summary>
    /// Items and Keys are returned exactly as InnerRef gives them; the proxy is checked only when
    /// the getter runs, not while the caller later enumerates.
    /// </summary>
    public IEnumerable<IptcPropertyItem> Items
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Items;
        }
    }

    public ICollection<IptcPropertyKey> Keys
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Keys;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeIptcMetadata Clone()
    {
        VerifyNotDisposed();
        return InnerRef.Clone();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool ContainsKey(IptcPropertyKey key)
    {
        VerifyNotDisposed();
        return InnerRef.ContainsKey(key);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ImmutableDictionary<IptcPropertyKey, ImmutableHashSet<IptcValue>> GetSnapshot()
    {
        VerifyNotDisposed();
        return InnerRef.GetSnapshot();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetItems(IptcPropertyKey key, out IEnumerable<IptcPropertyItem> items)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetItems(key, out items);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetValues(IptcPropertyKey key, out IEnumerable<IptcValue> values)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetValues(key, out values);
    }

    public FileTypeMetadataSectionKind Kind
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Kind;
        }
    }

    public event EventHandler Changed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            // A null subscriber is ignored, so no wrapper is created or recorded for it.
            if (value is null)
            {
                return;
            }

            var innerRefHandler = new EventHandler(Changed_ObjectRefProxy);
            AddEventHandler(value, innerRefHandler, removeChangedHandler);
            InnerRef.Changed += innerRefHandler;

            // Re-raises the inner event with this proxy as the sender, so subscribers see the
            // proxy and not the wrapped object; e is passed on unchanged.
            void Changed_ObjectRefProxy(object? s, EventArgs e)
            {
                value(this, e);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            // No wrapper is built here: the base gets the caller's original handler, the same one
            // recorded in add, together with the callback that detaches a wrapper from an inner
            // section.
            RemoveEventHandler(value, removeChangedHandler);
        }
    }
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
    /// <summary>
    /// The non-generic ICloneable clone is forwarded to the inner object's ICloneable
    /// implementation and returned as object, without wrapping.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    object ICloneable.Clone()
    {
        VerifyNotDisposed();
        return ((ICloneable)InnerRef).Clone();
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEnumerator<KeyValuePair<IptcPropertyKey, IEnumerable<IptcValue>>> GetEnumerator()
    {
        VerifyNotDisposed();
        return InnerRef.GetEnumerator();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IEnumerator IEnumerable.GetEnumerator()
    {
        VerifyNotDisposed();
        return ((IEnumerable)InnerRef).GetEnumerator();
    }
}
