/*
 * Builds an IStringEnumeratorProxy; the direct cast throws InvalidCastException when the reference
 * does not implement IStringEnumerator.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IStringEnumeratorProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IStringEnumeratorProxy((IStringEnumerator)objectRef, proxyOptions);
        }
    }
}
