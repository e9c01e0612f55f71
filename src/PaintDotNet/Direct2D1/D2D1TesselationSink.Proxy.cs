/*
 * Builds the proxy form of a tessellation sink, which pairs an inner object reference with the
 * native ID2D1TessellationSink pointer and the given proxy options. The Try form queries any COM
 * object for the interface and gives null when the object does not support it.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial class D2D1TesselationSink
    {
        internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1TessellationSink* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1TesselationSinkProxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Gives null instead of throwing when the object does not support ID2D1TessellationSink.
        /// </summary>
        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1TessellationSink> spObject = default;
            // The ComPtr releases the queried reference when the method returns, after CreateProxy
            // has been handed the raw pointer.
            HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1TessellationSink>(), (void**)spObject.GetAddressOf());
            return hr.SUCCEEDED ? CreateProxy(innerRef, spObject.Get(), proxyOptions) : null;
        }
    }
}
