/*
 * Wraps the fifth extended device context interface. The constructor passes the pointer to the
 * fourth extended context wrapper, cast to that interface, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDeviceContext5
        : D2DDeviceContext4,
          IDeviceContext5
    {
        private unsafe ID2D1DeviceContext5* m_pDeviceContext5 => (ID2D1DeviceContext5*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDeviceContext5(ID2D1DeviceContext5* pDeviceContext5)
            : base((ID2D1DeviceContext4*)pDeviceContext5)
        {
        }
    }
}
