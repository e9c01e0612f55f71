/*
 * Factory helpers for D2D1TransformGraph wrappers and proxies. Create and CreateProxy wrap a
 * pointer that is already typed as ID2D1TransformGraph. TryCreate and TryCreateProxy first
 * QueryInterface an IUnknown for that interface and return null, instead of throwing, when the
 * object does not support it.
 */
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;

namespace PaintDotNet.Direct2D1
{
    using Windows = TerraFX.Interop.Windows.Windows;
    partial class D2D1TransformGraph
    {
        internal static unsafe D2D1TransformGraph Create(ID2D1TransformGraph* pObject) => new D2D1TransformGraph(pObject);

        /// <summary>
        /// Queries the given object for ID2D1TransformGraph and wraps the result only if the query
        /// succeeds.
        /// </summary>
        internal static unsafe D2D1TransformGraph? TryCreate(IUnknown* pUnknown)
        {
            using var spObject = new ComPtr<ID2D1TransformGraph>();
            var hr = pUnknown->QueryInterface(
                Windows.__uuidof<ID2D1TransformGraph>(),
                (void**)spObject.GetAddressOf());

            // A failing HRESULT is dropped and null returned. In both cases the ComPtr releases
            // the QueryInterface reference when the method returns.
            return hr.SUCCEEDED ? Create(spObject.Get()) : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            ID2D1TransformGraph* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            // The proxy receives innerRef, the typed pointer and the options unchanged.
            return new D2D1TransformGraphProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var spObject = new ComPtr<ID2D1TransformGraph>();
            var hr = pUnknown->QueryInterface(
                Windows.__uuidof<ID2D1TransformGraph>(),
                (void**)spObject.GetAddressOf());

            // Same query as TryCreate, but a success builds a proxy around innerRef rather than a
            // plain wrapper.
            return hr.SUCCEEDED ? CreateProxy(innerRef, spObject.Get(), proxyOptions) : null;
        }
    }
}
