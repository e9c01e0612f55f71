/*
 * Wraps a native ID2D1TessellationSink pointer in a D2D1TesselationSink, either from a pointer
 * already of that interface or by first asking any COM object for it, with null when the object
 * lacks the interface.
 */
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial class D2D1TesselationSink
    {
        internal static D2D1TesselationSink Create(ID2D1TessellationSink* pObject)
        {
            return new D2D1TesselationSink(pObject);
        }

        /// <summary>
        /// Null when the object does not support ID2D1TessellationSink.
        /// </summary>
        internal static D2D1TesselationSink? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1TessellationSink> spObject = default;
            // The ComPtr releases the reference that QueryInterface added when the method returns,
            // so Create only sees the pointer while that reference is still held.
            HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1TessellationSink>(), (void**)spObject.GetAddressOf());
            // A failing HRESULT is not thrown or kept; it only turns into a null result.
            return hr.SUCCEEDED ? Create(spObject.Get()) : null;
        }
    }
}
