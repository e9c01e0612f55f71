using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Creates <see cref="DeviceResourceFactory3Proxy"/> instances.
    /// </summary>
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class DeviceResourceFactory3ProxyFactory : ObjectRefProxyFactory
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DeviceResourceFactory3Proxy((IDeviceResourceFactory3)objectRef, proxyOptions);
        }
    }
}
