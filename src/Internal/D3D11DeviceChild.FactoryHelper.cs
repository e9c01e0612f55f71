/*
 * Produces a managed D3D11DeviceChild, plain or proxied, from a raw COM pointer by calling that
 * class's static Try methods.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191

namespace Internal
{
    internal sealed class PaintDotNet_Direct3D11_ID3D11DeviceChild_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// Reinterprets the pointer as IUnknown* and returns TryCreate's result directly;
        /// interfaceType is not consulted.
        /// </summary>
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return PaintDotNet.Direct3D11.D3D11DeviceChild.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same single-class delegation, with innerRef and proxyOptions forwarded.
        /// </summary>
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Direct3D11.D3D11DeviceChild.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
