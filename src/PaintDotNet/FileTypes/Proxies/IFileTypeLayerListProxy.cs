/*
 * Wraps layer lists so that callers reach the real list only through a proxy. Each factory's
 * CreateProxy casts the incoming IObjectRef to the list interface and builds the matching proxy:
 * one for plain layers and one for layers typed by TPixel. Every list member in both proxies first
 * calls VerifyNotDisposed, then passes the same arguments to InnerRef and returns its result
 * unchanged. Layers, enumerators and other values come back exactly as the inner list gives them;
 * none of them is put inside a further proxy here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies
{
    /// <summary>
    /// Builds the non-generic list proxy. The direct cast throws InvalidCastException when the
    /// object is not an IFileTypeLayerList, so a mismatched object fails here rather than later.
    /// </summary>
    internal sealed class IFileTypeLayerListProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeLayerListProxy((IFileTypeLayerList)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Holds no list state of its own, so counts, indices and read-only status are those of the
    /// inner list at the moment of each call.
    /// </summary>
    internal sealed class IFileTypeLayerListProxy
        : ObjectRefProxy<IFileTypeLayerList>
        , IFileTypeLayerList
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeLayerListProxy(IFileTypeLayerList objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs after the base constructor, and checks the wrapped object itself rather than
            // the proxy.
            objectRef.VerifyNotDisposed();
        }

        public IFileTypeLayer this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Range checks and the exception for a bad index come from the inner list, and the
                // layer returned is the inner one, not a proxy.
                return InnerRef[index];
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Whether a read-only inner list accepts the replacement is decided by InnerRef,
                // not here.
                InnerRef[index] = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int IndexOf(IFileTypeLayer item)
        {
            VerifyNotDisposed();
            return InnerRef.IndexOf(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Insert(int index, IFileTypeLayer item)
        {
            VerifyNotDisposed();
            InnerRef.Insert(index, item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveAt(int index)
        {
            VerifyNotDisposed();
            InnerRef.RemoveAt(index);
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
        public void Add(IFileTypeLayer item)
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
        public bool Contains(IFileTypeLayer item)
        {
            VerifyNotDisposed();
            return InnerRef.Contains(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyTo(IFileTypeLayer[] array, int arrayIndex)
        {
            VerifyNotDisposed();
            // The array and arrayIndex go straight through, so any bounds checking is the inner
            // list's.
            InnerRef.CopyTo(array, arrayIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(IFileTypeLayer item)
        {
            VerifyNotDisposed();
            // Returns the inner list's answer, so false means the inner list did not remove the
            // item.
            return InnerRef.Remove(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<IFileTypeLayer> GetEnumerator()
        {
            // The disposal check happens only here. Once the inner enumerator is handed out,
            // MoveNext and Current run without any further check by this proxy.
            VerifyNotDisposed();
            return InnerRef.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            VerifyNotDisposed();
            // The cast selects the inner list's non-generic IEnumerable implementation; the same
            // single check applies.
            return ((IEnumerable)InnerRef).GetEnumerator();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // Reachable only through IInternalImpl, since the implementation is explicit, and
            // forwards through the same interface on the inner list.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Same pattern as the non-generic factory, but for lists of TPixel layers; its constraint on
    /// TPixel matches the proxy's.
    /// </summary>
    internal sealed class IFileTypeLayerListProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeLayerListProxy<TPixel>((IFileTypeLayerList<TPixel>)objectRef, proxyOptions);
        }
    }

    internal sealed partial class IFileTypeLayerListProxy<TPixel>
        : ObjectRefProxy<IFileTypeLayerList<TPixel>>
        , IFileTypeLayerList<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Checks the wrapped list after the base constructor has run, as the non-generic proxy
        /// does.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeLayerListProxy(IFileTypeLayerList<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public IFileTypeLayer<TPixel> this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The cast picks the indexer of IList<IFileTypeLayer<TPixel>> on the inner list,
                // so the call binds to that interface's member and not to a same-named member from
                // another interface the inner type inherits.
                return ((IList<IFileTypeLayer<TPixel>>)InnerRef)[index];
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                ((IList<IFileTypeLayer<TPixel>>)InnerRef)[index] = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int IndexOf(IFileTypeLayer<TPixel> item)
        {
            VerifyNotDisposed();
            // No cast here: the typed argument is enough for the compiler to choose the member.
            return InnerRef.IndexOf(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Insert(int index, IFileTypeLayer<TPixel> item)
        {
            VerifyNotDisposed();
            InnerRef.Insert(index, item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveAt(int index)
        {
            // Cast for the same reason as the indexer, since RemoveAt takes only an int and cannot
            // pick an interface by its argument.
            VerifyNotDisposed();
            ((IList<IFileTypeLayer<TPixel>>)InnerRef).RemoveAt(index);
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Count and IsReadOnly likewise take no argument, so the cast names which
                // collection interface's property is read.
                return ((IList<IFileTypeLayer<TPixel>>)InnerRef).Count;
            }
        }

        public bool IsReadOnly
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IList<IFileTypeLayer<TPixel>>)InnerRef).IsReadOnly;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Add(IFileTypeLayer<TPixel> item)
        {
            VerifyNotDisposed();
            InnerRef.Add(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            VerifyNotDisposed();
            ((IList<IFileTypeLayer<TPixel>>)InnerRef).Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(IFileTypeLayer<TPixel> item)
        {
            VerifyNotDisposed();
            return InnerRef.Contains(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyTo(IFileTypeLayer<TPixel>[] array, int arrayIndex)
        {
            VerifyNotDisposed();
            InnerRef.CopyTo(array, arrayIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(IFileTypeLayer<TPixel> item)
        {
            VerifyNotDisposed();
            return InnerRef.Remove(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<IFileTypeLayer<TPixel>> GetEnumerator()
        {
            VerifyNotDisposed();
            // Typed enumerator from the cast interface; as in the non-generic proxy, only this
            // call is checked, not the iteration.
            return ((IList<IFileTypeLayer<TPixel>>)InnerRef).GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            VerifyNotDisposed();
            return ((IEnumerable)InnerRef).GetEnumerator();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
