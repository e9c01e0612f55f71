/*
 * Extends DxgiAdapter2 with the version-3 adapter interface. The constructor narrows the pointer
 * to IDXGIAdapter2, which IDXGIAdapter3 inherits, so the base classes share the same pointer.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiAdapter3
        : DxgiAdapter2
        , IDxgiAdapter3
    {
        private IDXGIAdapter3* m_pDxgiAdapter3
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIAdapter3*)GetNativeObjectNoAddRef();
        }

        internal DxgiAdapter3(
            IDXGIAdapter3* pDxgiAdapter3)
            : base(
                (IDXGIAdapter2*)pDxgiAdapter3)
        {
        }
    }
}
