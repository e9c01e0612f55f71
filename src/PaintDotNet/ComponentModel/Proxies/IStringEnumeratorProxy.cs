/*
 * Proxy for an IStringEnumerator that checks its own disposal before each call and then forwards
 * to InnerRef. Clone hands back the inner enumerator's clone as is, so the copy is not wrapped and
 * is not covered by these checks.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IStringEnumeratorProxy
        : ObjectRefProxy<IStringEnumerator>
        , IStringEnumerator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IStringEnumeratorProxy(IStringEnumerator objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs the wrapped enumerator's disposal check at construction.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IStringEnumerator Clone()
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
            // The skipped count comes straight from the inner enumerator.
            return InnerRef.Skip(count);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetNext([NotNullWhen(true)] out string value)
        {
            VerifyNotDisposed();
            // The out string is non-null whenever this returns true.
            return InnerRef.TryGetNext(out value);
        }
    }
}
