/*
 * Factory helpers for D2D1Transform wrappers and proxies. Create and CreateProxy take a pointer
 * already typed as ID2D1Transform. TryCreate and TryCreateProxy QueryInterface an IUnknown for
 * ID2D1Transform first and return null when the object does not support it.
 */
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;

namespace PaintDotNet.Direct2D1
{
    using Windows = TerraFX.Interop.Windows.Windows;
    partial class D2D1Transform
    {
        internal static unsafe D2D1Transform Create(ID2D1Transform* pObject) => new D2D1Transform(pObject);

        /// <summary>
        /// Wraps the object only if it answers QueryInterface for ID2D1Transform.
        /// </summary>
        internal static unsafe D2D1Transform? TryCreate(IUnknown* pUnknown)
        {
            using var spObject = new ComPtr<ID2D1Transform>();
            var hr = pUnknown->QueryInterface(
                Windows.__uuidof<ID2D1Transform>(),
                (void**)spObject.GetAddressOf());

            // On failure the HRESULT is discarded and null returned. The ComPtr releases its
            // reference when the method returns either way.
            return hr.SUCCEEDED ? Create(spObject.Get()) : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1Transform* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            // Passes innerRef, the typed pointer and the options to the proxy unchanged.
            return new D2D1TransformProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var spObject = new ComPtr<ID2D1Transform>();
            var hr = pUnknown->QueryInterface(
                Windows.__uuidof<ID2D1Transform>(),
                (void**)spObject.GetAddressOf());

            // Same query as TryCreate, but a success yields a proxy tied to innerRef.
            return hr.SUCCEEDED ? CreateProxy(innerRef, spObject.Get(), proxyOptions) : null;
        }
    }
}
