using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Provides a strongly-typed proxy for <see cref="IDevice"/> objects.
    /// </summary>
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DeviceProxy
        : ObjectRefProxy<IDevice>,
          IDevice
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceProxy(IDevice objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <inheritdoc cref="IDevice.Factory"/>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }

    }
}
