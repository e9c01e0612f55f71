/*
 * Adds the version-1 device view above DxgiDevice. The pointer goes up as IDXGIDevice, which
 * IDXGIDevice1 extends, so the inherited adapter-cache cleanup still applies.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiDevice1
        : DxgiDevice
        , IDxgiDevice1
    {
        private IDXGIDevice1* m_pDxgiDevice1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIDevice1*)GetNativeObjectNoAddRef();
        }

        internal DxgiDevice1(
            IDXGIDevice1* pDxgiDevice1)
            : base(
                (IDXGIDevice*)pDxgiDevice1)
        {
        }
    }
}
