/*
 * Builds an IStringEnumerableProxy; the direct cast throws InvalidCastException when the reference
 * does not implement IStringEnumerable.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IStringEnumerableProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IStringEnumerableProxy((IStringEnumerable)objectRef, proxyOptions);
        }
    }
}
