/*
 * Extends DxgiAdapter1 with the version-2 adapter interface. The pointer is passed up unchanged as
 * IDXGIAdapter1, its parent interface, and the getter views it as IDXGIAdapter2.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiAdapter2
        : DxgiAdapter1
        , IDxgiAdapter2
    {
        private IDXGIAdapter2* m_pDxgiAdapter2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIAdapter2*)GetNativeObjectNoAddRef();
        }

        internal DxgiAdapter2(
            IDXGIAdapter2* pDxgiAdapter2)
            : base(
                (IDXGIAdapter1*)pDxgiAdapter2)
        {
        }
    }
}
