/*
 * Wraps the third extended device context interface. The constructor passes the pointer to the
 * second extended context wrapper, cast to that interface, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDeviceContext3
        : D2DDeviceContext2,
          IDeviceContext3
    {
        private unsafe ID2D1DeviceContext3* m_pDeviceContext3 => (ID2D1DeviceContext3*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDeviceContext3(ID2D1DeviceContext3* pDeviceContext3)
            : base((ID2D1DeviceContext2*)pDeviceContext3)
        {
        }
    }
}
