/*
 * Lets the interop layer turn a raw COM pointer into a managed D2D1SvgPointCollection object. It
 * can build either a plain wrapper or a proxy around an existing object reference, by forwarding
 * to that class's static Try methods.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_ISvgPointCollection_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// Reinterprets the pointer as IUnknown* and returns whatever TryCreate gives, null
        /// included; interfaceType is not consulted.
        /// </summary>
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return PaintDotNet.Direct2D1.D2D1SvgPointCollection.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Forwards the same way as TryCreateWrapper, but also passes innerRef and proxyOptions
        /// through unchanged.
        /// </summary>
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Direct2D1.D2D1SvgPointCollection.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
