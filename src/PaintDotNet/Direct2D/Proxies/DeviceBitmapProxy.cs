#nullable enable

using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Forwards every IDeviceBitmap member to the wrapped bitmap; DeviceBitmapProxyFactory creates it.
    /// </summary>
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DeviceBitmapProxy
        : ObjectRefProxy<IDeviceBitmap>,
          IDeviceBitmap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceBitmapProxy(IDeviceBitmap objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.innerRefT.PixelSize;
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.innerRefT.Factory;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromMemory(RectInt32? dstRect, IntPtr srcData, int stride)
            => this.innerRefT.CopyFromMemory(dstRect, srcData, stride);
    }
}
