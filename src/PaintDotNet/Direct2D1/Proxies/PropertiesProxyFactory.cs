/*
 * Supplies proxies for IProperties objects: CreateProxy casts the incoming reference to
 * IProperties, throwing InvalidCastException on a mismatch, and wraps it in a PropertiesProxy.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class PropertiesProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new PropertiesProxy((IProperties)objectRef, proxyOptions);
        }
    }
}
