/*
 * Wraps a read-only layer list so each access first checks that the proxy is still live and then
 * forwards to the inner list. Count, the indexer and both enumerators cast the inner reference to
 * the list or enumerable interfaces and return its results as is, so layers come back from this
 * class unwrapped.
 */
using PaintDotNet.Imaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed partial class IReadOnlyFileTypeLayerListProxy<TPixel>
        : ObjectRefProxy<IReadOnlyFileTypeLayerList<TPixel>>,
        IReadOnlyFileTypeLayerList<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeLayerListProxy(
            IReadOnlyFileTypeLayerList<TPixel> objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped list directly, so a proxy cannot be built over a list that is
            // already disposed.
            objectRef.VerifyNotDisposed();
        }

        // IReadOnlyFileTypeLayerList<TPixel>
        public IReadOnlyFileTypeLayer<TPixel> this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Index bounds are left to the inner list; no range check happens here.
                return ((IReadOnlyList<IReadOnlyFileTypeLayer<TPixel>>)InnerRef)[index];
            }
        }

        // IReadOnlyFileTypeLayerList<TPixel>
        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyList<IReadOnlyFileTypeLayer<TPixel>>)InnerRef).Count;
            }
        }

        // IReadOnlyFileTypeLayerList<TPixel>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<IReadOnlyFileTypeLayer<TPixel>> GetEnumerator()
        {
            VerifyNotDisposed();
            // The disposal check runs once when the enumerator is obtained; iteration itself goes
            // straight to the inner enumerator.
            return ((IReadOnlyList<IReadOnlyFileTypeLayer<TPixel>>)InnerRef).GetEnumerator();
        }

        // IReadOnlyFileTypeLayerList<TPixel>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            VerifyNotDisposed();
            return ((IEnumerable)InnerRef).GetEnumerator();
        }

        // IInternalImpl
        [Obsolete(DeprecationText.DoNotUseDirectlyText, error: true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
