/*
 * The newest factory level in this chain. It hands its pointer to DxgiFactory3 as IDXGIFactory3,
 * its parent interface, and views it as IDXGIFactory4 through the inlined getter.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiFactory4
        : DxgiFactory3
        , IDxgiFactory4
    {
        private IDXGIFactory4* m_pDxgiFactory4
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory4*)GetNativeObjectNoAddRef();
        }

        internal DxgiFactory4(
            IDXGIFactory4* pDxgiFactory4)
            : base(
                (IDXGIFactory3*)pDxgiFactory4)
        {
        }
    }
}
