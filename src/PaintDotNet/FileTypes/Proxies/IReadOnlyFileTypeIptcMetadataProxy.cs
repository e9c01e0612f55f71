/*
 * Presents a read-only IPTC metadata section through a proxy, together with the factory that
 * creates one from an IObjectRef. Each member checks the proxy's disposal and then forwards to the
 * inner section, returning its keys, items, values, snapshot, clone or enumerator without wrapping
 * them. Changed subscriptions are the one exception: the proxy wraps each handler so that it
 * reports itself as sender, and it registers the pair with its base class before hooking the
 * wrapper into the inner event.
 */
using System.Collections.Immutable;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IReadOnlyFileTypeIptcMetadataProxy :
    ObjectRefProxyWithEvents<IReadOnlyFileTypeIptcMetadata>,
    IReadOnlyFileTypeIptcMetadata
{
    /// <summary>
    /// Removes a delegate, cast back to EventHandler, from the inner section's Changed event. It is
    /// static and shared, and it is passed to AddEventHandler and RemoveEventHandler.
    /// </summary>
    private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)(object)handler;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyFileTypeIptcMetadataProxy(IReadOnlyFileTypeIptcMetadata objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs after the base constructor and checks the wrapped section rather than the proxy.
        objectRef.VerifyNotDisposed();
    }

    // IReadOnlyFileTypeIptcMetadata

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
        // The clone comes straight from the inner section and is a mutable IFileTypeIptcMetadata,
        // not a proxy.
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
    public bool TryGetItems(IptcPropertyKey key, out IEnumerable<IptcPropertyItem>? items)
    {
        VerifyNotDisposed();
        // Both the return value and items come from the inner section; what items holds on a false
        // result is set there, not here.
        return InnerRef.TryGetItems(key, out items);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetValues(IptcPropertyKey key, out IEnumerable<IptcValue>? values)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetValues(key, out values);
    }

    // IReadOnlyFileTypeMetadataSection

    public FileTypeMetadataSectionKind Kind
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Kind;
        }
    }

    public event EventHandler? Changed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            // Null subscribers are dropped without creating a wrapper.
            if (value is null)
            {
                return;
            }

            // Subscribers receive this proxy as sender instead of the inner section's s; the event
            // args are forwarded unchanged.
            EventHandler proxyHandler = (s, e) =>
            {
                value(this, e);
            };

            // The pairing is recorded before the wrapper is attached to the inner event.
            AddEventHandler(value, proxyHandler, removeChangedHandler);
            InnerRef.Changed += proxyHandler;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            // Passes the caller's delegate, not the wrapper made in add, together with the shared
            // detach delegate.
            RemoveEventHandler(value, removeChangedHandler);
        }
    }

    // IInternalImpl

    [Obsolete(ObsoleteMessages.InternalForPdnAssemblyOnly, true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    // ICloneable

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    object ICloneable.Clone()
    {
        VerifyNotDisposed();
        return ((ICloneable)InnerRef).Clone();
    }

    // IEnumerable<KeyValuePair<IptcPropertyKey, IEnumerable<IptcValue>>>

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEnumerator<KeyValuePair<IptcPropertyKey, IEnumerable<IptcValue>>> GetEnumerator()
    {
        VerifyNotDisposed();
        // The returned enumerator is the inner section's own, and disposal is not checked again
        // during iteration.
        return InnerRef.GetEnumerator();
    }

    // IEnumerable

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        VerifyNotDisposed();
        return ((System.Collections.IEnumerable)InnerRef).GetEnumerator();
    }
}

internal sealed class IReadOnlyFileTypeIptcMetadataProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy? CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef does not implement
        // IReadOnlyFileTypeIptcMetadata.
        return new IReadOnlyFileTypeIptcMetadataProxy(
            (IReadOnlyFileTypeIptcMetadata)objectRef,
            proxyOptions
        );
    }
}
