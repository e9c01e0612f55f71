#pragma warning disable 1591
#pragma warning disable 1570
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.MemoryManagement.Proxies
{
    internal class AllocatorProxy
        :
            ObjectRefProxy<IAllocator>,
            IAllocator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public AllocatorProxy(IAllocator objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBuffer Allocate(Int64 size, AllocationOptions flags = AllocationOptions.Default)
        {
            return (IBuffer)this.InnerRef.Allocate(size, flags);
        }
    }
}
#pragma warning restore 1591
