/*
 * Creates an IInternalObjectRefWrapperProxy and passes the options through unchanged. The cast
 * throws InvalidCastException if the reference does not implement IInternalObjectRefWrapper.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IInternalObjectRefWrapperProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IInternalObjectRefWrapperProxy((IInternalObjectRefWrapper)objectRef, proxyOptions);
        }
    }
}
