/*
 * Wraps a native command list as a device image. The constructor passes it to the base as an image
 * pointer, and the private accessor casts it back to the command list interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DCommandList
        : D2DDeviceImage,
          ICommandList
    {
        private unsafe ID2D1CommandList* m_pCommandList => (ID2D1CommandList*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DCommandList(ID2D1CommandList* pCommandList)
            : base((ID2D1Image*)pCommandList)
        {
        }
    }
}
