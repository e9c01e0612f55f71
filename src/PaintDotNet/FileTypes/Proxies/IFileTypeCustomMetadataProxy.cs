/*
 * Wraps an IFileTypeCustomMetadata, a read-only string-to-string view with transactions, cloning
 * and a Changed event, in a proxy. Each member calls VerifyNotDisposed and then passes through to
 * InnerRef. Transactions and clones come back from the inner object without a proxy around them.
 * The Changed event carries the proxy's own logic: each subscriber is wrapped so that the proxy,
 * not the inner object, is reported as sender. The base class's AddEventHandler and
 * RemoveEventHandler receive the subscriber, the wrapper and a shared remover delegate.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeCustomMetadataProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// Casts to IFileTypeCustomMetadata; a reference of another type throws
        /// InvalidCastException here.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IFileTypeCustomMetadataProxy((IFileTypeCustomMetadata)objectRef, proxyOptions);
    }

    internal sealed class IFileTypeCustomMetadataProxy
        : ObjectRefProxyWithEvents<IFileTypeCustomMetadata>
        , IFileTypeCustomMetadata
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public IFileTypeCustomMetadataProxy(IFileTypeCustomMetadata objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public IFileTypeCustomMetadataTransaction CreateTransaction() { this.VerifyNotDisposed(); return this.InnerRef.CreateTransaction(); }
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        IFileTypeMetadataSectionTransaction IFileTypeMetadataSection.CreateTransaction() { this.VerifyNotDisposed(); return ((IFileTypeMetadataSection)this.InnerRef).CreateTransaction(); }

        public IEnumerable<CustomPropertyItem> Items { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.Items; } }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public IFileTypeCustomMetadata Clone() { this.VerifyNotDisposed(); return InnerRef.Clone(); }

        public FileTypeMetadataSectionKind Kind { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.Kind; } }

        /// <summary>
        /// A non-capturing lambda, so one delegate instance serves every subscription; it detaches
        /// a given wrapper from an inner section when the base class asks.
        /// </summary>
        private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler = (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler!;

        public event EventHandler? Changed
        {
            [MethodImpl (MethodImplOptions.AggressiveInlining)]
            add
            {
                this.VerifyNotDisposed();
                // A null subscriber is ignored, and nothing is registered or subscribed for it.
                if (value is not null)
                {
                    // Re-raises the inner event with this proxy as sender. For example, a handler
                    // added here sees sender == proxy, not InnerRef.
                    var handler = new EventHandler((s, e) => value(this, e));
                    // Registration happens before the wrapper is subscribed to the inner event.
                    this.AddEventHandler(value, handler, removeChangedHandler);
                    InnerRef.Changed += handler;
                }
            }

            [MethodImpl (MethodImplOptions.AggressiveInlining)]
            remove { this.VerifyNotDisposed(); this.RemoveEventHandler(value, removeChangedHandler); }
        }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        object ICloneable.Clone() { this.VerifyNotDisposed(); return ((ICloneable)((IReadOnlyFileTypeCustomMetadata)this.InnerRef)).Clone(); }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public ImmutableDictionary<string, string> GetSnapshot() { this.VerifyNotDisposed(); return InnerRef.GetSnapshot(); }

        public IEnumerable<string> Keys { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.Keys; } }

        /// <summary>
        /// The cast selects the IReadOnlyDictionary&lt;string, string&gt; indexer on InnerRef.
        /// </summary>
        public string this[string key] { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return ((IReadOnlyDictionary<string, string>)this.InnerRef)[key]; } }

        public IEnumerable<string> Values { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.Values; } }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public bool ContainsKey(string key) { this.VerifyNotDisposed(); return InnerRef.ContainsKey(key); }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public bool TryGetValue(string key, [MaybeNullWhen(false)] out string value) { this.VerifyNotDisposed(); return InnerRef.TryGetValue(key, out value); }

        public int Count { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.Count; } }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { this.VerifyNotDisposed(); return InnerRef.GetEnumerator(); }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { this.VerifyNotDisposed(); return ((System.Collections.IEnumerable)this.InnerRef).GetEnumerator(); }

        [Obsolete ("", true)]
        void IInternalImpl.InternalImplementationOnly() { this.VerifyNotDisposed(); ((IInternalImpl)this.InnerRef).InternalImplementationOnly(); }
    }
}
