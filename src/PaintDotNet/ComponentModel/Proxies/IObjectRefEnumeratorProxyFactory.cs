/*
 * Builds an IObjectRefEnumeratorProxy; the direct cast throws InvalidCastException when the
 * reference does not implement IObjectRefEnumerator.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IObjectRefEnumeratorProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IObjectRefEnumeratorProxy((IObjectRefEnumerator)objectRef, proxyOptions);
        }
    }
}
