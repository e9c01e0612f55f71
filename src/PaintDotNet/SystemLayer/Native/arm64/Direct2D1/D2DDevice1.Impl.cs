/*
 * Wraps the first extended device interface. The constructor passes the pointer to the device base
 * as the base device type, and the private accessor casts it back.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDevice1
        : D2DDevice,
          IDevice1
    {
        private unsafe ID2D1Device1* m_pDevice1 => (ID2D1Device1*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDevice1(ID2D1Device1* pDevice1)
            : base((ID2D1Device*)pDevice1)
        {
        }
    }
}
