/*
 * Wraps a native drawing state block as a resource. The constructor casts its pointer to the
 * resource interface for the base, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDrawingStateBlock
        : D2DResource,
          IDrawingStateBlock
    {
        private unsafe ID2D1DrawingStateBlock* m_pDrawingStateBlock => (ID2D1DrawingStateBlock*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDrawingStateBlock(ID2D1DrawingStateBlock* pDrawingStateBlock)
            : base((ID2D1Resource*)pDrawingStateBlock)
        {
        }
    }
}
