/*
 * Wraps the fourth extended device context interface. The constructor passes the pointer to the
 * third extended context wrapper, cast to that interface, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDeviceContext4
        : D2DDeviceContext3,
          IDeviceContext4
    {
        private unsafe ID2D1DeviceContext4* m_pDeviceContext4 => (ID2D1DeviceContext4*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDeviceContext4(ID2D1DeviceContext4* pDeviceContext4)
            : base((ID2D1DeviceContext3*)pDeviceContext4)
        {
        }
    }
}
