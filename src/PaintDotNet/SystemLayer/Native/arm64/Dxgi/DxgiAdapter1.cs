/*
 * Adds the version-1 adapter view above DxgiAdapter. The constructor passes the same pointer up as
 * IDXGIAdapter, which IDXGIAdapter1 extends, so one native object backs the chain.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiAdapter1
        : DxgiAdapter
        , IDxgiAdapter1
    {
        private IDXGIAdapter1* m_pDxgiAdapter1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIAdapter1*)GetNativeObjectNoAddRef();
        }

        internal DxgiAdapter1(
            IDXGIAdapter1* pDxgiAdapter1)
            : base(
                (IDXGIAdapter*)pDxgiAdapter1)
        {
        }
    }
}
