/*
 * Wraps a native Direct2D device as a resource. The constructor passes the pointer to the resource
 * base, and the private accessor casts it back.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDevice
        : D2DResource,
          IDevice
    {
        private unsafe ID2D1Device* m_pDevice => (ID2D1Device*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDevice(ID2D1Device* pDevice)
            : base((ID2D1Resource*)pDevice)
        {
        }
    }
}
