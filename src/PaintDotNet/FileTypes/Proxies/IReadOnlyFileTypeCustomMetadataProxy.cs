/*
 * Wraps an IReadOnlyFileTypeCustomMetadata in a read-only proxy that exposes the same key/value
 * metadata surface, forwarding each property and method to InnerRef after a VerifyNotDisposed call
 * on the proxy. Values such as Items, Keys, Values, the enumerators and the clones come straight
 * from the inner object. Once handed out, they are used without any further check by this proxy.
 * The Changed event is the part that keeps state of its own: each subscription is wrapped so
 * handlers receive the proxy as sender. The wrapper is recorded with the base class together with
 * a shared static remover.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IReadOnlyFileTypeCustomMetadataProxy
        : ObjectRefProxyWithEvents<IReadOnlyFileTypeCustomMetadata>, IReadOnlyFileTypeCustomMetadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeCustomMetadataProxy(
            IReadOnlyFileTypeCustomMetadata objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped object is checked here, before any member can run; after construction
            // the members call the proxy's own VerifyNotDisposed instead.
            objectRef.VerifyNotDisposed();
        }

        public IEnumerable<CustomPropertyItem> Items
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Items;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeCustomMetadata Clone()
        {
            VerifyNotDisposed();
            return InnerRef.Clone();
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

                // A null subscription is ignored rather than wrapped, so nothing is recorded with
                // the base class or attached to the inner event.
                if (value is null)
                {
                    return;
                }

                // The wrapper drops the inner sender s and passes the proxy as sender, so a
                // handler attached here sees this proxy rather than InnerRef; the event args pass
                // through unchanged.
                EventHandler innerHandler = (s, e) =>
                {
                    value.Invoke(this, e);
                };

                // The caller's handler, its wrapper and the remover are handed to the base class
                // together, because the remove accessor later supplies only the caller's handler.
                AddEventHandler(value, innerHandler, removeChangedHandler);
                InnerRef.Changed += innerHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                // The inner event is not touched here; detaching is left to RemoveEventHandler
                // with the same static remover that was given when subscribing.
                RemoveEventHandler(value!, removeChangedHandler);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        object ICloneable.Clone()
        {
            VerifyNotDisposed();
            return ((ICloneable)InnerRef).Clone();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ImmutableDictionary<string, string> GetSnapshot()
        {
            VerifyNotDisposed();
            return InnerRef.GetSnapshot();
        }

        public IEnumerable<string> Keys
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Keys;
            }
        }

        public string this[string key]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The cast explicitly selects the IReadOnlyDictionary<string, string> indexer on
                // the inner object.
                return ((IReadOnlyDictionary<string, string>)InnerRef)[key];
            }
        }

        public IEnumerable<string> Values
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Values;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool ContainsKey(string key)
        {
            VerifyNotDisposed();
            return InnerRef.ContainsKey(key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetValue(string key, [MaybeNullWhen(false)] out string value)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetValue(key, out value);
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Count;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            VerifyNotDisposed();
            // VerifyNotDisposed runs only when the enumerator is obtained; MoveNext and Current go
            // straight to the inner enumerator without any check by this proxy.
            return InnerRef.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            VerifyNotDisposed();
            return ((System.Collections.IEnumerable)InnerRef).GetEnumerator();
        }

        /// <summary>
        /// Obsolete with error set to true makes any compiled call to this member an error; the
        /// body still forwards to the inner object.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// A static, non-capturing lambda stored once in a static field, so every proxy instance
        /// shares this one remover. It casts the stored Delegate back to EventHandler, which throws
        /// InvalidCastException for any other delegate type.
        /// </summary>
        private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
            static (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;
    }
}
