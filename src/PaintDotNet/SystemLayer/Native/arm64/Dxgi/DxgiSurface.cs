/*
 * Wraps a native DXGI surface as IDxgiSurface. The pointer is passed to DxgiDeviceSubObject as its
 * parent interface, and the getter casts the same stored pointer back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiSurface
        : DxgiDeviceSubObject
        , IDxgiSurface
    {
        private IDXGISurface* m_pDxgiSurface
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGISurface*)GetNativeObjectNoAddRef();
        }

        internal DxgiSurface(
            IDXGISurface* pDxgiSurface)
            : base(
                (IDXGIDeviceSubObject*)pDxgiSurface)
        {
        }
    }
}
