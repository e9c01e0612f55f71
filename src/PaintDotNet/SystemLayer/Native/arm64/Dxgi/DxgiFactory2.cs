/*
 * Extends DxgiFactory1 with the version-2 factory interface. The pointer is narrowed to
 * IDXGIFactory1, its parent, and the typed getter casts the stored pointer back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiFactory2
        : DxgiFactory1
        , IDxgiFactory2
    {
        private IDXGIFactory2* m_pDxgiFactory2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory2*)GetNativeObjectNoAddRef();
        }

        internal DxgiFactory2(
            IDXGIFactory2* pDxgiFactory2)
            : base(
                (IDXGIFactory1*)pDxgiFactory2)
        {
        }
    }
}
