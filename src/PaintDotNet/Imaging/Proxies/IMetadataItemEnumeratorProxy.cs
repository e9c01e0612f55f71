/*
 * Puts a disposal check in front of an enumerator over metadata items. The factory casts the
 * reference to IMetadataItemEnumerator and wraps it. Each call then verifies the proxy and
 * forwards to the inner enumerator; the proxy keeps no position of its own, so all iteration state
 * lives in the inner enumerator.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IMetadataItemEnumeratorProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IMetadataItemEnumeratorProxy((IMetadataItemEnumerator)objectRef, proxyOptions);
        }
    }

    internal sealed class IMetadataItemEnumeratorProxy
        : ObjectRefProxy<IMetadataItemEnumerator>
        , IMetadataItemEnumerator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataItemEnumeratorProxy(IMetadataItemEnumerator objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// The clone comes straight from the inner enumerator and is not wrapped in a proxy by this
        /// code.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMetadataItemEnumerator Clone()
        {
            VerifyNotDisposed();
            return InnerRef.Clone();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Reset()
        {
            VerifyNotDisposed();
            InnerRef.Reset();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int Skip(int count)
        {
            VerifyNotDisposed();
            return InnerRef.Skip(count);
        }

        /// <summary>
        /// Through the NotNullWhen attribute, item is non-null whenever this returns true, so
        /// callers may skip the null check only on that outcome.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetNext([NotNullWhen(true)] out IMetadataItem item)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetNext(out item);
        }
    }
}
