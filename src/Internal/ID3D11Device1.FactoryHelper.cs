/*
 * Maps a raw COM pointer to one of five managed device classes, D3D11Device5 down to D3D11Device1,
 * returning the first that accepts it. This works for both plain wrappers and proxies. The base
 * D3D11Device is not among the candidates.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191
#pragma warning disable IDE0072

namespace Internal
{
    internal sealed class PaintDotNet_Direct3D11_ID3D11Device1_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // Candidates run from highest-numbered to lowest, so the highest-numbered accepting
            // class wins. For example, a pointer that only D3D11Device2 and D3D11Device1 accept
            // yields D3D11Device2, and one that none of the five accept yields null.
            return PaintDotNet.Direct3D11.D3D11Device5.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device4.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device3.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device2.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device1.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Uses the same five candidates in the same order, with innerRef and proxyOptions
            // forwarded to each.
            return PaintDotNet.Direct3D11.D3D11Device5.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
