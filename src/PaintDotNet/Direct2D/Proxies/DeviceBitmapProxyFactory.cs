#nullable enable

using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class DeviceBitmapProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DeviceBitmapProxy((IDeviceBitmap)objectRef, proxyOptions);
        }
    }
}
