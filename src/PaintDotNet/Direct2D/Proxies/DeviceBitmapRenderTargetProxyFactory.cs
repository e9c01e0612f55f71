#nullable enable

using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class DeviceBitmapRenderTargetProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DeviceBitmapRenderTargetProxy((IDeviceBitmapRenderTarget)objectRef, proxyOptions);
        }
    }
}
