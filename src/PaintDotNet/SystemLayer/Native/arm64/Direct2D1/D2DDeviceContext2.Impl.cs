/*
 * Wraps the second extended device context interface. The constructor passes the pointer to the
 * first extended context wrapper, cast to that interface, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDeviceContext2
        : D2DDeviceContext1,
          IDeviceContext2
    {
        private unsafe ID2D1DeviceContext2* m_pDeviceContext2 => (ID2D1DeviceContext2*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDeviceContext2(ID2D1DeviceContext2* pDeviceContext2)
            : base((ID2D1DeviceContext1*)pDeviceContext2)
        {
        }
    }
}
