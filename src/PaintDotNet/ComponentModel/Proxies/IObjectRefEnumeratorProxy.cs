/*
 * Proxy for an IObjectRefEnumerator that checks its own disposal before each call and then
 * forwards to InnerRef. Clone returns the inner enumerator's clone directly, so the copy is not
 * wrapped in a proxy and skips these checks.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IObjectRefEnumeratorProxy
        : ObjectRefProxy<IObjectRefEnumerator>
        , IObjectRefEnumerator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRefEnumeratorProxy(IObjectRefEnumerator objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs the wrapped enumerator's disposal check, so the proxy is not built around one
            // that is already disposed.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRefEnumerator Clone()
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
            // Returns whatever count the inner Skip reports; nothing is clamped here.
            return InnerRef.Skip(count);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetNext([NotNullWhen(true)] out IObjectRef value)
        {
            VerifyNotDisposed();
            // When this returns true, the out value is non-null, as the attribute declares.
            return InnerRef.TryGetNext(out value);
        }
    }
}
