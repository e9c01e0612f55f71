using PaintDotNet.Rendering;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

using ObjectRefProxyOptions = PaintDotNet.ComponentModel.ObjectRefProxyOptions;
using ObjectRefProxyFactory = PaintDotNet.ComponentModel.ObjectRefProxyFactory;
using IObjectRef = PaintDotNet.ComponentModel.IObjectRef;
using ObjectRefProxy = PaintDotNet.ComponentModel.ObjectRefProxy;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class DeviceResourceFactory2ProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DeviceResourceFactory2Proxy((IDeviceResourceFactory2)objectRef, proxyOptions);
        }
    }
}
