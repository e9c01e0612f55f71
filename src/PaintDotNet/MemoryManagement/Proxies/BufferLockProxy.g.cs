#pragma warning disable 1591
#pragma warning disable 1570
using System;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.MemoryManagement.Proxies
{
    internal class BufferLockProxy
        :
            ObjectRefProxy<IBufferLock>,
            IBufferLock
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BufferLockProxy(IBufferLock objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public unsafe void* Address
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Address;
            }
        }

        public MemoryProtection Protection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return (MemoryProtection)this.InnerRef.Protection;
            }
        }

        public Int64 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Size;
            }
        }
    }
}
#pragma warning restore 1591
