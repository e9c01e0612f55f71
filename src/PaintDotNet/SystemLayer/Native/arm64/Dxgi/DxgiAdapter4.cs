/*
 * The newest adapter level in this chain. It passes its pointer up as IDXGIAdapter3, its parent
 * interface, and each ancestor reads that one stored pointer through its own cast.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiAdapter4
        : DxgiAdapter3
        , IDxgiAdapter4
    {
        private IDXGIAdapter4* m_pDxgiAdapter4
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIAdapter4*)GetNativeObjectNoAddRef();
        }

        internal DxgiAdapter4(
            IDXGIAdapter4* pDxgiAdapter4)
            : base(
                (IDXGIAdapter3*)pDxgiAdapter4)
        {
        }
    }
}
