/*
 * Wraps a native DXGI factory as IDxgiFactory. The pointer is passed to DxgiObject as IDXGIObject,
 * its parent interface, with no QueryInterface and no extra reference taken here.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiFactory
        : DxgiObject
        , IDxgiFactory
    {
        private IDXGIFactory* m_pDxgiFactory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory*)GetNativeObjectNoAddRef();
        }

        internal DxgiFactory(
            IDXGIFactory* pDxgiFactory)
            : base(
                (IDXGIObject*)pDxgiFactory)
        {
        }
    }
}
