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
    internal class BufferSourceProxy
        :
            ObjectRefProxy<IBufferSource>,
            IBufferSource
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BufferSourceProxy(IBufferSource objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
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
