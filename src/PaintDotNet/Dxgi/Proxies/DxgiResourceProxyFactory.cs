/*
 * Creates a DxgiResourceProxy over the reference cast to IDxgiResource; a reference of another
 * type throws InvalidCastException at the cast, and null stays null.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    internal sealed class DxgiResourceProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef? objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DxgiResourceProxy((IDxgiResource)objectRef!, proxyOptions);
        }
    }
}
