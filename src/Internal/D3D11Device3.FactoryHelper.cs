/*
 * Wraps a raw COM pointer as the newest managed device class from D3D11Device3 upward, for both
 * wrappers and proxies. It tries D3D11Device5, then D3D11Device4, then D3D11Device3.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191
#pragma warning disable IDE0072

namespace Internal
{
    internal sealed class PaintDotNet_Direct3D11_ID3D11Device3_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // Unlike the general device factory, this chain ends at D3D11Device3. A pointer that
            // all three reject gives null here rather than a D3D11Device2 or older wrapper.
            return PaintDotNet.Direct3D11.D3D11Device5.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device4.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device3.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Uses the same three candidates in the same order, forwarding innerRef and
            // proxyOptions.
            return PaintDotNet.Direct3D11.D3D11Device5.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
