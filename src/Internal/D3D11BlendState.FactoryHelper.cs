/*
 * Builds managed D3D11BlendState objects, as wrappers or proxies, from a raw COM pointer via that
 * class's static Try methods.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191

namespace Internal
{
    internal sealed class PaintDotNet_Direct3D11_ID3D11BlendState_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// Reinterprets the pointer as IUnknown* and returns TryCreate's result, which may be null.
        /// </summary>
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return PaintDotNet.Direct3D11.D3D11BlendState.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same pointer handling, plus innerRef and proxyOptions handed to TryCreateProxy.
        /// </summary>
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Direct3D11.D3D11BlendState.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
