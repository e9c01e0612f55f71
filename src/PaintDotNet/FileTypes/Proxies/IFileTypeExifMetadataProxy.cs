/*
 * Wraps an Exif metadata section in a proxy that calls VerifyNotDisposed on itself and then
 * forwards each member to the inner section (InnerRef). Transactions, items, paths, snapshots and
 * enumerators come straight from the inner section, unwrapped. The disposal check therefore covers
 * only the call that hands them out. Changed handlers are wrapped to report the proxy as sender
 * and are registered with the base class along with a shared removal delegate.
 */
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeExifMetadataProxy
    : ObjectRefProxyWithEvents<IFileTypeExifMetadata>,
      IFileTypeExifMetadata
{
    /// <summary>
    /// One static instance serves every proxy. It unsubscribes a stored wrapper from the inner
    /// section's Changed event, so only EventHandler wrappers may be stored with it.
    /// </summary>
    private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeExifMetadataProxy(
        IFileTypeExifMetadata objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeExifMetadataTransaction CreateTransaction()
    {
        VerifyNotDisposed();
        return InnerRef.CreateTransaction();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IFileTypeMetadataSectionTransaction IFileTypeMetadataSection.CreateTransaction()
    {
        VerifyNotDisposed();
        // The cast reaches the inner section's untyped transaction factory, which returns the base
        // transaction type instead of the Exif one.
        return ((IFileTypeMetadataSection)InnerRef).CreateTransaction();
    }

    public IEnumerable<ExifPropertyItem> Items
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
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
        // ImmutableDictionary and ImmutableHashSet cannot be modified, so the returned snapshot
        // stays fixed however the section changes later.
        return InnerRef.GetSnapshot();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetItems(ExifPropertyPath path, out IEnumerable<ExifPropertyItem>? items)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetItems(path, out items);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetValues(
        ExifPropertyPath path, 
        out IEnumerable<ExifValue>? values)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetValues(path, out values);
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

    public event EventHandler? Changed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            if (value is not null)
            {
                // Re-raises the event with the proxy as sender, so subscribers never receive the
                // inner section as sender.
                EventHandler handler = (_eventSender, args) => value(this, args);
                // Registered before subscribing to the inner event, so the base class already
                // knows the wrapper when it can first fire.
                AddEventHandler(value, handler, removeChangedHandler);
                InnerRef.Changed += handler;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            // Only the caller's handler is passed on. The wrapper from add is not reachable here,
            // so detaching it rests with the base class and removeChangedHandler.
            RemoveEventHandler(value, removeChangedHandler);
        }
    }

    [Obsolete(ObsoleteUtil.InternalImplementationOnlyMessage, error: true)]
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IEnumerator<KeyValuePair<ExifPropertyPath, IEnumerable<ExifValue>>> GetEnumerator()
    {
        VerifyNotDisposed();
        // The enumerator is checked for disposal only when it is obtained. Later MoveNext calls go
        // to the inner section unchecked.
        return InnerRef.GetEnumerator();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        VerifyNotDisposed();
        return ((System.Collections.IEnumerable)InnerRef).GetEnumerator();
    }
}
