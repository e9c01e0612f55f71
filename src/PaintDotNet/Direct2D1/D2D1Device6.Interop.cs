/*
 * Wraps a native ID2D1Device6 pointer either in a D2D1Device6 object or in a D2D1Device6Proxy
 * around an existing reference. The Try variants first ask an IUnknown for the ID2D1Device6
 * interface and return null when that query fails instead of throwing.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    unsafe partial class D2D1Device6
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static D2D1Device6 Create(ID2D1Device6* pObject)
        {
            return new D2D1Device6(pObject);
        }

        internal static D2D1Device6? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1Device6> spD2D1Device6 = default;

            // A failed query, such as an object that does not implement ID2D1Device6, leads to the
            // null branch below.
            HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1Device6>(), (void**)spD2D1Device6.GetAddressOf());

            if (hr.SUCCEEDED)
            {
                // The using ComPtr releases the reference added by QueryInterface when this scope
                // exits, after Create has received the pointer.
                return Create(spD2D1Device6.Get());
            }
            else
            {
                return null;
            }
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1Device6* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            var proxy = new D2D1Device6Proxy(innerRef, pObject, proxyOptions);
            return proxy;
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1Device6> spD2D1Device6 = default;

            // Same query as TryCreate, but a success yields a proxy bound to innerRef instead of a
            // plain wrapper.
            HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1Device6>(), (void**)spD2D1Device6.GetAddressOf());

            if (hr.SUCCEEDED)
            {
                return CreateProxy(innerRef, spD2D1Device6.Get(), proxyOptions);
            }
            else
            {
                return null;
            }
        }
    }
}
