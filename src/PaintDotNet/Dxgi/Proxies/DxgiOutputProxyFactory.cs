/*
 * Creates a DxgiOutputProxy over the reference cast to IDxgiOutput; a reference of another type
 * makes the cast throw InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class DxgiOutputProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef? objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiOutputProxy((IDxgiOutput)objectRef!, proxyOptions);
        }
    }
}
