/*
 * Wraps a custom-metadata transaction in the ObjectRefProxy base and forwards every member of
 * IFileTypeCustomMetadataTransaction, and of the dictionary, collection and section interfaces it
 * carries, to InnerRef. Each member first calls the proxy's own VerifyNotDisposed and only then
 * touches the wrapped object, so a call made after the proxy is disposed stops before reaching it.
 * The constructor runs the same check on the wrapped object after passing it to the base
 * constructor. Members that several interfaces declare under one name are implemented explicitly,
 * and each one casts InnerRef to its own interface, so every path reaches the matching member of
 * the wrapped object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Collections;

#nullable enable

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeCustomMetadataTransactionProxy
        : ObjectRefProxy<IFileTypeCustomMetadataTransaction>, IFileTypeCustomMetadataTransaction
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeCustomMetadataTransactionProxy(
            IFileTypeCustomMetadataTransaction objectRef,
            ObjectRefProxyOptions proxyOptions
            )
            : base(objectRef, proxyOptions)
        {
            // Checks the incoming object rather than the proxy, since the proxy has only just been
            // created; if this check throws, construction fails and the caller never receives a
            // proxy.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// The public Clear binds to the transaction's own Clear on InnerRef; calls made through
        /// IFileTypeMetadataSectionTransaction or ICollection go to the explicit versions further
        /// down instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            VerifyNotDisposed();
            InnerRef.Clear();
        }

        /// <summary>
        /// There are two ReplaceFrom overloads, and the compiler picks one by the argument's static
        /// type. Each overload forwards the same argument unchanged, so InnerRef's overload is
        /// chosen by the same rule.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReplaceFrom(IReadOnlyFileTypeCustomMetadata source)
        {
            VerifyNotDisposed();
            InnerRef.ReplaceFrom(source);
        }

        /// <summary>
        /// This is explicit so that a call through an IFileTypeMetadataSectionTransaction reference
        /// reaches that interface's Clear on the wrapped object, not whichever Clear the public
        /// method binds to.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IFileTypeMetadataSectionTransaction.Clear()
        {
            VerifyNotDisposed();
            ((IFileTypeMetadataSectionTransaction)InnerRef).Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReplaceFrom(IReadOnlyFileTypeMetadataSection source)
        {
            VerifyNotDisposed();
            InnerRef.ReplaceFrom(source);
        }

        /// <summary>
        /// Cancel and Commit only forward the call; whatever happens to the pending changes is
        /// decided inside the wrapped transaction.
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

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Count;
            }
        }

        /// <summary>
        /// The collection is returned as the wrapped object gives it, so later reads of it, even
        /// after the proxy is disposed, do not pass through this proxy's check. The same holds for
        /// Values.
        /// </summary>
        public System.Collections.Generic.ICollection<string> Keys
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Keys;
            }
        }

        /// <summary>
        /// The getter and setter cast InnerRef to IFileTypePropertyBag so the indexer resolves to
        /// that interface's member. The IReadOnlyDictionary and IDictionary indexers are reached
        /// through the explicit implementations below.
        /// </summary>
        public string this[
            string key
            ]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IFileTypePropertyBag)InnerRef)[key];
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                ((IFileTypePropertyBag)InnerRef)[key] = value;
            }
        }

        public System.Collections.Generic.ICollection<string> Values
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Values;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool ContainsKey(
            string key
            )
        {
            VerifyNotDisposed();
            return InnerRef.ContainsKey(key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetSnapshot(System.Collections.Immutable.ImmutableDictionary<string, string> snapshot)
        {
            VerifyNotDisposed();
            InnerRef.SetSnapshot(snapshot);
        }

        /// <summary>
        /// NotNullWhen(true) lets callers use value without a null check once the method returns
        /// true. When it returns false, value may be null, as the string? type allows.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetValue(
            string key,
            [NotNullWhen(true)]
            out string? value)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetValue(key, out value);
        }

        /// <summary>
        /// The snapshot is an ImmutableDictionary, so a snapshot taken here cannot be changed by
        /// later edits made through the proxy; SetSnapshot hands such a dictionary back to the
        /// wrapped object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public System.Collections.Immutable.ImmutableDictionary<string, string> GetSnapshot()
        {
            VerifyNotDisposed();
            return InnerRef.GetSnapshot();
        }

        /// <summary>
        /// The IReadOnlyDictionary Keys, indexer and Values are explicit and cast InnerRef to that
        /// interface, so code holding the read-only dictionary type gets the wrapped object's
        /// read-only members.
        /// </summary>
        System.Collections.Generic.IEnumerable<string> System.Collections.Generic.IReadOnlyDictionary<string, string>.Keys
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((System.Collections.Generic.IReadOnlyDictionary<string, string>)InnerRef).Keys;
            }
        }

        string System.Collections.Generic.IReadOnlyDictionary<string, string>.this[string key]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((System.Collections.Generic.IReadOnlyDictionary<string, string>)InnerRef)[key];
            }
        }

        System.Collections.Generic.IEnumerable<string> System.Collections.Generic.IReadOnlyDictionary<string, string>.Values
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((System.Collections.Generic.IReadOnlyDictionary<string, string>)InnerRef).Values;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        bool System.Collections.Generic.IReadOnlyDictionary<string, string>.ContainsKey(
            string key
            )
        {
            VerifyNotDisposed();
            return ((System.Collections.Generic.IReadOnlyDictionary<string, string>)InnerRef).ContainsKey(key);
        }

        /// <summary>
        /// MaybeNullWhen(false) with a non-nullable out string mirrors the IReadOnlyDictionary
        /// signature, unlike the public TryGetValue above. The result on both paths comes from the
        /// wrapped object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        bool System.Collections.Generic.IReadOnlyDictionary<string, string>.TryGetValue(
            string key,
            [MaybeNullWhen(false)]
            out string value)
        {
            VerifyNotDisposed();
            return ((System.Collections.Generic.IReadOnlyDictionary<string, string>)InnerRef).TryGetValue(key, out value);
        }

        /// <summary>
        /// Both IReadOnlyCollection and ICollection of key/value pairs declare Count. Each explicit
        /// version casts InnerRef to its own interface, so either path yields the wrapped object's
        /// count for that interface.
        /// </summary>
        int System.Collections.Generic.IReadOnlyCollection<System.Collections.Generic.KeyValuePair<string, string>>.Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((System.Collections.Generic.IReadOnlyCollection<System.Collections.Generic.KeyValuePair<string, string>>)InnerRef).Count;
            }
        }

        /// <summary>
        /// This marker member is forwarded like every other one. The Obsolete attribute with its
        /// error flag set turns any direct compiled reference to this member into a build error.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        System.Collections.Generic.ICollection<string> System.Collections.Generic.IDictionary<string, string>.Keys
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((System.Collections.Generic.IDictionary<string, string>)InnerRef).Keys;
            }
        }

        string System.Collections.Generic.IDictionary<string, string>.this[
            string key
            ]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((System.Collections.Generic.IDictionary<string, string>)InnerRef)[key];
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                ((System.Collections.Generic.IDictionary<string, string>)InnerRef)[key] = value;
            }
        }

        System.Collections.Generic.ICollection<string> System.Collections.Generic.IDictionary<string, string>.Values
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((System.Collections.Generic.IDictionary<string, string>)InnerRef).Values;
            }
        }

        /// <summary>
        /// The pair is forwarded unchanged, so what happens with a duplicate or null key is decided
        /// by the wrapped object. This applies to both Add overloads and to Remove.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Add(
            string key,
            string value
            )
        {
            VerifyNotDisposed();
            InnerRef.Add(key, value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        bool System.Collections.Generic.IDictionary<string, string>.ContainsKey(
            string key
            )
        {
            VerifyNotDisposed();
            return ((System.Collections.Generic.IDictionary<string, string>)InnerRef).ContainsKey(key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(
            string key
            )
        {
            VerifyNotDisposed();
            return InnerRef.Remove(key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        bool System.Collections.Generic.IDictionary<string, string>.TryGetValue(
            string key,
            [MaybeNullWhen(false)]
            out string value)
        {
            VerifyNotDisposed();
            return ((System.Collections.Generic.IDictionary<string, string>)InnerRef).TryGetValue(key, out value);
        }

        int System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, string>>.Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, string>>)InnerRef).Count;
            }
        }

        public bool IsReadOnly
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsReadOnly;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Add(System.Collections.Generic.KeyValuePair<string, string> item)
        {
            VerifyNotDisposed();
            InnerRef.Add(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, string>>.Clear()
        {
            VerifyNotDisposed();
            ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, string>>)InnerRef).Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(System.Collections.Generic.KeyValuePair<string, string> item)
        {
            VerifyNotDisposed();
            return InnerRef.Contains(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyTo(System.Collections.Generic.KeyValuePair<string, string>[] array, int arrayIndex)
        {
            VerifyNotDisposed();
            InnerRef.CopyTo(array, arrayIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(System.Collections.Generic.KeyValuePair<string, string> item)
        {
            VerifyNotDisposed();
            return InnerRef.Remove(item);
        }

        /// <summary>
        /// The disposal check runs only once, when the enumerator is obtained. Later MoveNext calls
        /// go straight to the wrapped object's enumerator, so disposing the proxy mid-iteration is
        /// not caught here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, string>> GetEnumerator()
        {
            VerifyNotDisposed();
            return InnerRef.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            VerifyNotDisposed();
            return ((System.Collections.IEnumerable)InnerRef).GetEnumerator();
        }
    }
}
