/*
 * Picks the highest-numbered managed D3D11 device class a raw COM pointer can be wrapped as. It
 * tries D3D11Device5 down through D3D11Device1 and ends with the base D3D11Device. Wrapper and
 * proxy creation use the same six-step chain, and the first non-null result is returned.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191

namespace Internal
{
    internal sealed class PaintDotNet_Direct3D11_ID3D11Device_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // The classes are tried newest first because ?? stops at the first success; if
            // D3D11Device were tried first, it would be returned for any pointer it accepts and
            // the numbered classes would never be reached. For example, a pointer that Device5 and
            // Device4 reject but Device3 accepts yields a D3D11Device3.
            return PaintDotNet.Direct3D11.D3D11Device5.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device4.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device3.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device2.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device1.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct3D11.D3D11Device.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Uses the same six classes in the same order as TryCreateWrapper, with innerRef and
            // proxyOptions passed through.
            return PaintDotNet.Direct3D11.D3D11Device5.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct3D11.D3D11Device.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
