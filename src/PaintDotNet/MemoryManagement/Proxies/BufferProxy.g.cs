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
    internal class BufferProxy
        :
            ObjectRefProxy<IBuffer>,
            IBuffer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BufferProxy(IBuffer objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public BufferAccess Access
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return (BufferAccess)this.InnerRef.Access;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBufferLock Lock(Int64 startOffset, Int64 length, BufferAccess requestedAccess)
        {
            return (IBufferLock)this.InnerRef.Lock(startOffset, length, requestedAccess);
        }

        public Int64 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Size;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyData(void* pDstBuffer, Int64 startOffset, Int64 length)
        {
            this.InnerRef.CopyData(pDstBuffer, startOffset, length);
        }
    }
}
#pragma warning restore 1591
