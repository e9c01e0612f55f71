/*
 * Wraps the first extended device context interface. The constructor passes the pointer to the
 * device context base as the base interface type, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDeviceContext1
        : D2DDeviceContext,
          IDeviceContext1
    {
        private unsafe ID2D1DeviceContext1* m_pDeviceContext1 => (ID2D1DeviceContext1*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDeviceContext1(ID2D1DeviceContext1* pDeviceContext1)
            : base((ID2D1DeviceContext*)pDeviceContext1)
        {
        }
    }
}
