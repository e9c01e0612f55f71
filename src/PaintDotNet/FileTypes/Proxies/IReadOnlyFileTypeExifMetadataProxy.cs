/*
 * Wraps a read-only Exif metadata section in a proxy that forwards every read, lookup, clone and
 * enumeration call to the wrapped object, after first checking that the proxy itself is not
 * disposed. Values come back from the inner object unchanged, so any collection, clone or
 * enumerator returned is the inner object's own and not another proxy. The Changed event is the
 * only member with extra logic: each subscriber is wrapped so the proxy appears as sender.
 */
using System.Collections.Immutable;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IReadOnlyFileTypeExifMetadataProxy :
    ObjectRefProxyWithEvents<IReadOnlyFileTypeExifMetadata>,
    IReadOnlyFileTypeExifMetadata
{
    /// <summary>
    /// Static, so one delegate is shared by all instances. When called, it casts the given delegate
    /// back to EventHandler and unsubscribes it from the inner section's Changed event. Both
    /// AddEventHandler and RemoveEventHandler receive it.
    /// </summary>
    private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)(object)handler;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyFileTypeExifMetadataProxy(IReadOnlyFileTypeExifMetadata objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor has already run by this point. This call checks the wrapped object;
        // the members below check the proxy through VerifyNotDisposed.
        objectRef.VerifyNotDisposed();
    }

    // IReadOnlyFileTypeExifMetadata

    public IEnumerable<ExifPropertyItem> Items
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Every member checks the proxy's disposal before it touches InnerRef.
            VerifyNotDisposed();
            return InnerRef.Items;
        }
    }

    public ICollection<ExifPropertyPath> Paths
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Paths;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeExifMetadata Clone()
    {
        VerifyNotDisposed();
        // Returns the inner object's clone as it is, which is a mutable IFileTypeExifMetadata
        // rather than a proxy.
        return InnerRef.Clone();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool ContainsPath(ExifPropertyPath path)
    {
        VerifyNotDisposed();
        return InnerRef.ContainsPath(path);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ImmutableDictionary<ExifPropertyPath, ImmutableHashSet<ExifValue>> GetSnapshot()
    {
        VerifyNotDisposed();
        return InnerRef.GetSnapshot();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetItems(ExifPropertyPath path, out IEnumerable<ExifPropertyItem>? items)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetItems(path, out items);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetValues(ExifPropertyPath path, out IEnumerable<ExifValue>? values)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetValues(path, out values);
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

            // A null subscriber is ignored, and no wrapper is built or attached for it.
            if (value is null)
            {
                return;
            }

            // The wrapper discards the inner sender s and passes this proxy in its place; e is
            // forwarded untouched.
            EventHandler proxyHandler = (s, e) =>
            {
                value(this, e);
            };

            // The subscriber is paired with its wrapper and the detach delegate in the base class
            // before the wrapper is attached to the inner event.
            AddEventHandler(value, proxyHandler, removeChangedHandler);
            InnerRef.Changed += proxyHandler;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            // Only the caller's original delegate is passed here, not the wrapper built in add.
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

    // IEnumerable<KeyValuePair<ExifPropertyPath, IEnumerable<ExifValue>>>

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEnumerator<KeyValuePair<ExifPropertyPath, IEnumerable<ExifValue>>> GetEnumerator()
    {
        VerifyNotDisposed();
        // Disposal is checked only when the enumerator is obtained, not while the caller iterates
        // it.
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
