/*
 * Builds an IPropertyBag2Proxy; the direct cast throws InvalidCastException when the reference
 * does not implement IPropertyBag2.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IPropertyBag2ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IPropertyBag2Proxy((IPropertyBag2)objectRef, proxyOptions);
        }
    }
}
