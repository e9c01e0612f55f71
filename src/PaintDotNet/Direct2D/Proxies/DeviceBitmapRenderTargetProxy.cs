#nullable enable

using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// IDeviceBitmapRenderTarget adds only its Bitmap to IRenderTarget, so this proxy forwards the
    /// render target through RenderTargetProxy; DeviceBitmapRenderTargetProxyFactory creates it.
    /// </summary>
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DeviceBitmapRenderTargetProxy
        : RenderTargetProxy,
          IDeviceBitmapRenderTarget
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceBitmapRenderTargetProxy(IDeviceBitmapRenderTarget objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public IDeviceBitmap Bitmap
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDeviceBitmapRenderTarget)this.innerRefT).Bitmap;
        }
    }
}
