/*
 * Adds the version-1 factory view above DxgiFactory. The constructor passes the same pointer up as
 * IDXGIFactory, which IDXGIFactory1 extends, so one native object backs both levels.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiFactory1
        : DxgiFactory
        , IDxgiFactory1
    {
        private IDXGIFactory1* m_pDxgiFactory1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory1*)GetNativeObjectNoAddRef();
        }

        internal DxgiFactory1(
            IDXGIFactory1* pDxgiFactory1)
            : base(
                (IDXGIFactory*)pDxgiFactory1)
        {
        }
    }
}
