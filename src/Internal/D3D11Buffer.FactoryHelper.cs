/*
 * Connects a raw COM pointer to the managed D3D11Buffer class, yielding a plain wrapper or a proxy
 * through that class's static Try methods.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191

namespace Internal
{
    internal sealed class PaintDotNet_Direct3D11_ID3D11Buffer_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// There is no fallback candidate, so a null from D3D11Buffer.TryCreate is the final
        /// answer.
        /// </summary>
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return PaintDotNet.Direct3D11.D3D11Buffer.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Passes innerRef, the cast pointer and proxyOptions through; interfaceType is ignored.
        /// </summary>
        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Direct3D11.D3D11Buffer.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
