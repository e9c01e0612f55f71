/*
 * Proxy that forwards every IFontMap member to the wrapped reference held by its ObjectRefProxy
 * base. Each forwarding member first calls the proxy's VerifyNotDisposed and only then touches
 * InnerRef. Results, read-only state and exceptions from Add, Clear or Remove are therefore those
 * of the inner map.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontMapProxy
        : ObjectRefProxy<IFontMap>,
        IFontMap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontMapProxy(IFontMap objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped map rather than the proxy, so the target's disposed state is
            // verified once here and the proxy's own state in each member.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FontProperties? TryGetFontProperties(string name)
        {
            VerifyNotDisposed();
            return this.InnerRef.TryGetFontProperties(name);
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
        public void Add(string item)
        {
            VerifyNotDisposed();
            InnerRef.Add(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            VerifyNotDisposed();
            InnerRef.Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(string item)
        {
            VerifyNotDisposed();
            return InnerRef.Contains(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyTo(string[] array, int arrayIndex)
        {
            VerifyNotDisposed();
            InnerRef.CopyTo(array, arrayIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(string item)
        {
            VerifyNotDisposed();
            return InnerRef.Remove(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<string> GetEnumerator()
        {
            VerifyNotDisposed();
            // Returns the inner map's enumerator, so the disposed check covers only obtaining it,
            // not later MoveNext calls.
            return InnerRef.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            VerifyNotDisposed();
            // The cast reaches the inner map's non-generic GetEnumerator even when that map
            // implements it explicitly.
            return ((System.Collections.IEnumerable)this.InnerRef).GetEnumerator();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // The inner call goes through a cast to IInternalImpl because explicit interface
            // members can only be reached through the interface.
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }
}
