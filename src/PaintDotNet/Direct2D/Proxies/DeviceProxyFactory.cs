using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Creates <see cref="DeviceProxy"/> instances.
    /// </summary>
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class DeviceProxyFactory : ObjectRefProxyFactory
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DeviceProxy((IDevice)objectRef, proxyOptions);
        }
    }
}
