/*
 * Wraps an EXIF metadata transaction so that callers reach it only through a proxy. Every member
 * first calls VerifyNotDisposed on the proxy and then forwards to InnerRef, the wrapped
 * transaction. Edits (SetItem, SetItems, Remove, RemoveRange, Clear, ReplaceFrom) and reads
 * (Items, Paths, TryGetValues, GetSnapshot) go straight to the inner object, and results are
 * returned as the inner object gives them. Changed subscriptions are re-wrapped so handlers see
 * the proxy as the sender, and the base class tracks them so they can be detached from the inner
 * object.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    /// <summary>
    /// The base class keeps the wrapped reference and the event bookkeeping, and the interface list
    /// makes this proxy usable wherever a transaction is expected.
    /// </summary>
    internal sealed class IFileTypeExifMetadataTransactionProxy
        : ObjectRefProxyWithEvents<IFileTypeExifMetadataTransaction>,
          IFileTypeExifMetadataTransaction
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeExifMetadataTransactionProxy(IFileTypeExifMetadataTransaction objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped object is checked before any member runs, so a proxy is never built
            // around an already disposed transaction.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// A single static removal callback is shared by every instance and is handed to the base
        /// with each subscription. It is typed against IReadOnlyFileTypeMetadataSection, and it
        /// casts the stored delegate back to EventHandler to unsubscribe it from the inner object.
        /// </summary>
        private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
            (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(ExifPropertyPath path)
        {
            // This check-then-forward pattern repeats in every member, so a disposed proxy fails
            // on the check instead of still reaching the inner transaction.
            VerifyNotDisposed();
            return this.InnerRef.Remove(path);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveRange(IEnumerable<ExifPropertyPath> paths)
        {
            VerifyNotDisposed();
            this.InnerRef.RemoveRange(paths);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReplaceFrom(IReadOnlyFileTypeExifMetadata source)
        {
            VerifyNotDisposed();
            // This overload takes EXIF metadata; the one further down takes any read-only metadata
            // section, and both go to the inner object's matching overload.
            this.InnerRef.ReplaceFrom(source);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetItem(ExifPropertyPath path, ExifValue value)
        {
            VerifyNotDisposed();
            this.InnerRef.SetItem(path, value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetItem(ExifPropertyPath path, IEnumerable<ExifValue> values)
        {
            VerifyNotDisposed();
            this.InnerRef.SetItem(path, values);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetItem(ExifPropertyItem item)
        {
            VerifyNotDisposed();
            this.InnerRef.SetItem(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetItems(IEnumerable<KeyValuePair<ExifPropertyPath, ExifValue>> items)
        {
            VerifyNotDisposed();
            this.InnerRef.SetItems(items);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetItems(IEnumerable<KeyValuePair<ExifPropertyPath, IEnumerable<ExifValue>>> items)
        {
            VerifyNotDisposed();
            this.InnerRef.SetItems(items);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetItems(IEnumerable<ExifPropertyItem> items)
        {
            VerifyNotDisposed();
            this.InnerRef.SetItems(items);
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
            // Commit and Cancel only forward, so this proxy keeps no state of its own about
            // whether the transaction has ended.
            InnerRef.Commit();
        }

        public IEnumerable<ExifPropertyItem> Items
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The inner enumerable is returned as is, so enumerating it later does not pass
                // through this proxy's disposal check.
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
            // The inner object's clone is returned directly and is not wrapped in a new proxy.
            return InnerRef.Clone();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool ContainsPath(ExifPropertyPath path)
        {
            VerifyNotDisposed();
            return InnerRef.ContainsPath(path);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public System.Collections.Immutable.ImmutableDictionary<ExifPropertyPath, System.Collections.Immutable.ImmutableHashSet<ExifValue>> GetSnapshot()
        {
            VerifyNotDisposed();
            return InnerRef.GetSnapshot();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetItems(ExifPropertyPath path, out IEnumerable<ExifPropertyItem> items)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetItems(path, out items);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetValues(ExifPropertyPath path, out IEnumerable<ExifValue> values)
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

        public event EventHandler Changed
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                VerifyNotDisposed();
                // A null handler is ignored, which matches the usual behaviour of adding null to a
                // multicast event.
                if (value is null)
                {
                    return;
                }

                // The handler is wrapped so it receives this proxy as the sender instead of the
                // inner object; only the event args are passed through.
                var proxiedHandler = new EventHandler((s, e) => value(this, e));

                // The pairing of the caller's handler with its wrapper is recorded before
                // subscribing, so the base can find the wrapper again when the caller unsubscribes
                // or the proxy is torn down.
                AddEventHandler(value, proxiedHandler, removeChangedHandler);
                InnerRef.Changed += proxiedHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                // Only the caller's original handler is passed; the base class looks up the
                // wrapper created in add and detaches it through removeChangedHandler.
                RemoveEventHandler(value, removeChangedHandler);
            }
        }

        /// <summary>
        /// With the error flag set, any direct call to this member fails to compile; it exists only
        /// to satisfy the interface, and it forwards through the inner object's own implementation.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        object ICloneable.Clone()
        {
            VerifyNotDisposed();
            // The untyped ICloneable.Clone goes to the inner object's own ICloneable
            // implementation, not to the typed Clone above.
            return ((ICloneable)this.InnerRef).Clone();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<KeyValuePair<ExifPropertyPath, IEnumerable<ExifValue>>> GetEnumerator()
        {
            VerifyNotDisposed();
            return InnerRef.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            VerifyNotDisposed();
            // The non-generic enumerator is taken from the inner object's IEnumerable
            // implementation, so both enumerator forms come from the inner object.
            return ((IEnumerable)this.InnerRef).GetEnumerator();
        }
    }
}
