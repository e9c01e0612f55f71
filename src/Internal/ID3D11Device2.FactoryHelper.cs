/*
 * Resolves a raw COM pointer to the highest-numbered managed device class from D3D11Device2
 * upward, for both wrappers and proxies. It checks D3D11Device5, 4, 3 and 2 in turn.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191
#pragma warning disable IDE0072

namespace Internal
{
    internal sealed class PaintDotNet_Direct3D11_ID3D11Device2_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // Each TryCreate runs only if every earlier one returned null. A pointer that all four
            // reject gives null, so D3D11Device1 and the base class are never produced here.
            return PaintDotNet.Direct3D11.D3D11Device5.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device4.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device3.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device2.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Uses the four candidates of TryCreateWrapper in the same order, forwarding innerRef
            // and proxyOptions.
            return PaintDotNet.Direct3D11.D3D11Device5.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
