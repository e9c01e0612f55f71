/*
 * Produces a managed D2D1TransformGraph, as a wrapper or a proxy, from a raw COM pointer by
 * delegating to that class's static Try methods.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_ITransformGraph_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// Reinterprets the pointer as IUnknown*; a null from TryCreate flows back unchanged, and
        /// interfaceType is unused.
        /// </summary>
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return PaintDotNet.Direct2D1.D2D1TransformGraph.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same delegation, with innerRef and proxyOptions passed along to TryCreateProxy.
        /// </summary>
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Direct2D1.D2D1TransformGraph.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
