/*
 * Exposes an editable IPTC metadata transaction through an event-aware proxy, along with the
 * factory that creates it from an IObjectRef. Every edit, the Commit and Cancel calls, and every
 * read first run VerifyNotDisposed on the proxy and then forward to InnerRef. As a result, the
 * transaction's contents live only in the wrapped object. Changed subscriptions use the same
 * wrapper scheme as the IPTC metadata proxy: each handler is wrapped so that it reports the proxy
 * as sender, and it is recorded with the base along with removeChangedHandler.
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
/// The cast in CreateProxy throws InvalidCastException if the object is not an
/// IFileTypeIptcMetadataTransaction.
/// </summary>
internal sealed class IFileTypeIptcMetadataTransactionProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IFileTypeIptcMetadataTransactionProxy((IFileTypeIptcMetadataTransaction)objectRef, proxyOptions);
}

internal sealed class IFileTypeIptcMetadataTransactionProxy
    : ObjectRefProxyWithEvents<IFileTypeIptcMetadataTransaction>,
      IFileTypeIptcMetadataTransaction
{
    /// <summary>
    /// The same detach callback as in the metadata proxy: it is typed on
    /// IReadOnlyFileTypeMetadataSection and casts the stored delegate back to EventHandler.
    /// </summary>
    private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeIptcMetadataTransactionProxy(IFileTypeIptcMetadataTransaction objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// Returns whatever the inner transaction reports for the key; the proxy adds no check of its
    /// own on key.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Remove(IptcPropertyKey key)
    {
        VerifyNotDisposed();
        return InnerRef.Remove(key);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RemoveRange(IEnumerable<IptcPropertyKey> keys)
    {
        VerifyNotDisposed();
        InnerRef.RemoveRange(keys);
    }

    /// <summary>
    /// Two ReplaceFrom overloads exist. The argument's static type picks one of them here, and the
    /// same-typed overload is then called on InnerRef.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReplaceFrom(IReadOnlyFileTypeIptcMetadata source)
    {
        VerifyNotDisposed();
        InnerRef.ReplaceFrom(source);
    }

    /// <summary>
    /// The three SetItem overloads take one value, a sequence of values, or a ready
    /// IptcPropertyItem, and each passes its arguments untouched to the matching InnerRef overload.
    /// The SetItems overloads below work the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetItem(IptcPropertyKey key, IptcValue value)
    {
        VerifyNotDisposed();
        InnerRef.SetItem(key, value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetItem(IptcPropertyKey key, IEnumerable<IptcValue> values)
    {
        VerifyNotDisposed();
        InnerRef.SetItem(key, values);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetItem(IptcPropertyItem item)
    {
        VerifyNotDisposed();
        InnerRef.SetItem(item);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetItems(IEnumerable<KeyValuePair<IptcPropertyKey, IptcValue>> items)
    {
        VerifyNotDisposed();
        InnerRef.SetItems(items);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetItems(IEnumerable<KeyValuePair<IptcPropertyKey, IEnumerable<IptcValue>>> items)
    {
        VerifyNotDisposed();
        InnerRef.SetItems(items);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetItems(IEnumerable<IptcPropertyItem> items)
    {
        VerifyNotDisposed();
        InnerRef.SetItems(items);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear()
    {
        VerifyNotDisposed();
        InnerRef.Clear();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReplaceFrom(IReadOnlyFileTypeMetadataSection source)
    {
        VerifyNotDisposed();
        InnerRef.ReplaceFrom(source);
    }

    /// <summary>
    /// Cancel and Commit act only on InnerRef; the proxy keeps no pending state of its own, so
    /// nothing here needs resetting after either call.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Cancel()
    {
        VerifyNotDisposed();
        InnerRef.Cancel();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Commit()
    {
        VerifyNotDisposed();
        InnerRef.Commit();
    }
    /// <summary>
    /// Reads come straight from InnerRef, and the returned collections are not wrapped; the proxy
    /// is checked only at the moment of the call.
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

    /// <summary>
    /// Clone is typed as IFileTypeIptcMetadata, not as a transaction, and returns exactly what
    /// InnerRef.Clone gives back.
    /// </summary>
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

            // A null subscriber returns early without touching the base or InnerRef.
            if (value is null)
            {
                return;
            }

            var innerRefHandler = new EventHandler(Changed_ObjectRefProxy);
            AddEventHandler(value, innerRefHandler, removeChangedHandler);
            InnerRef.Changed += innerRefHandler;

            // The local function captures value, so each add builds a distinct wrapper, even when
            // the same handler is added twice. The proxy becomes the sender, and e passes through
            // unchanged.
            void Changed_ObjectRefProxy(object? s, EventArgs e)
            {
                value(this, e);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            // Removal goes through the base with the original handler and the detach callback, and
            // this accessor has no null check of its own.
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
    /// The non-generic ICloneable.Clone forwards to the inner object's implementation and returns
    /// the result as object.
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
