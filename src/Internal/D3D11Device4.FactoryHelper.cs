/*
 * Turns a raw COM pointer into a managed device object of at least D3D11Device4 level, both as a
 * plain wrapper and as a proxy. It prefers D3D11Device5 and falls back to D3D11Device4.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191
#pragma warning disable IDE0072

namespace Internal
{
    internal sealed class PaintDotNet_Direct3D11_ID3D11Device4_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // If D3D11Device5.TryCreate returns non-null, D3D11Device4 is never tried; null from
            // both is returned as null.
            return PaintDotNet.Direct3D11.D3D11Device5.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device4.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Keeps the two-step order of TryCreateWrapper and passes innerRef and proxyOptions
            // along.
            return PaintDotNet.Direct3D11.D3D11Device5.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
