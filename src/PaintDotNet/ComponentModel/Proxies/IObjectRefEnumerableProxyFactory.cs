/*
 * Builds an IObjectRefEnumerableProxy; the direct cast throws InvalidCastException when the
 * reference does not implement IObjectRefEnumerable.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IObjectRefEnumerableProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IObjectRefEnumerableProxy((IObjectRefEnumerable)objectRef, proxyOptions);
        }
    }
}
