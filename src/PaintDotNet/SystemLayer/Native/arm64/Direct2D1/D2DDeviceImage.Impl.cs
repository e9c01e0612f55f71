/*
 * Wraps a native image as a resource. It is the base of the bitmap and command list wrappers,
 * which pass their pointers through it as image pointers.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDeviceImage
        : D2DResource,
          IDeviceImage
    {
        private unsafe ID2D1Image* m_pDeviceImage => (ID2D1Image*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDeviceImage(ID2D1Image* pDeviceImage)
            : base((ID2D1Resource*)pDeviceImage)
        {
        }
    }
}
