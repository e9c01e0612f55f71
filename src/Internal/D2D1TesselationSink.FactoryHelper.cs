/*
 * Creates managed D2D1TesselationSink objects, plain or proxied, from a raw COM pointer. No
 * fallback class exists, so the result is exactly what D2D1TesselationSink's Try methods return,
 * null included.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_ITessellationSink_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// Only reinterprets the pointer as IUnknown* before calling TryCreate; interfaceType plays
        /// no part in the choice.
        /// </summary>
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return PaintDotNet.Direct2D1.D2D1TesselationSink.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Passes innerRef, the same pointer and proxyOptions to TryCreateProxy and returns its
        /// result as is.
        /// </summary>
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Direct2D1.D2D1TesselationSink.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
