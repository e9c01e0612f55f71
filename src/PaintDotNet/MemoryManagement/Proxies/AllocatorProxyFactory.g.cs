#pragma warning disable 1591
#pragma warning disable 1570
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.MemoryManagement.Proxies
{
    internal sealed class AllocatorProxyFactory
        :
            ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new AllocatorProxy((IAllocator)objectRef, proxyOptions);
        }
    }
}
#pragma warning restore 1591
