/*
 * Extends DxgiFactory2 with the version-3 factory interface. It passes its pointer up as
 * IDXGIFactory2, which IDXGIFactory3 inherits, so every level reads the same stored pointer.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiFactory3
        : DxgiFactory2
        , IDxgiFactory3
    {
        private IDXGIFactory3* m_pDxgiFactory3
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory3*)GetNativeObjectNoAddRef();
        }

        internal DxgiFactory3(
            IDXGIFactory3* pDxgiFactory3)
            : base(
                (IDXGIFactory2*)pDxgiFactory3)
        {
        }
    }
}
