/*
 * Wraps a native DXGI adapter as IDxgiAdapter. The pointer is converted to IDXGIObject, which the
 * adapter interface extends, so no QueryInterface call is needed.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiAdapter
        : DxgiObject
        , IDxgiAdapter
    {
        private IDXGIAdapter* m_pDxgiAdapter
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIAdapter*)GetNativeObjectNoAddRef();
        }

        internal DxgiAdapter(
            IDXGIAdapter* pDxgiAdapter)
            : base(
                (IDXGIObject*)pDxgiAdapter)
        {
        }
    }
}
