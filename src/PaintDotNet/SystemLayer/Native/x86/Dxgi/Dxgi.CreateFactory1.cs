using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.Dxgi
{
    public static partial class Dxgi
    {
        /// <summary>
        /// Creates a DXGI 1.1 factory (CreateDXGIFactory2 with no flags, which is CreateDXGIFactory1)
        /// and wraps it; a failing HRESULT is thrown.
        /// </summary>
        internal static unsafe IDxgiFactory1 CreateFactory1()
        {
            using ComPtr<IDXGIFactory1> spFactory = default;
            DirectX.CreateDXGIFactory2(0, __uuidof<IDXGIFactory1>(), (void**)spFactory.GetAddressOf()).ThrowOnError();
            // The wrapper takes a reference of its own; the ComPtr's is released on return.
            return ComObjectRef.CreateRef<IDxgiFactory1>(spFactory.Get()).NotNull();
        }
    }
}
