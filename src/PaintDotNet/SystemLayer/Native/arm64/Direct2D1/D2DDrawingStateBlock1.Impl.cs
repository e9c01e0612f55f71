/*
 * Wraps the extended drawing state block interface. The constructor passes the pointer to the
 * drawing state block base as the base interface type, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDrawingStateBlock1
        : D2DDrawingStateBlock,
          IDrawingStateBlock1
    {
        private unsafe ID2D1DrawingStateBlock1* m_pDrawingStateBlock1 => (ID2D1DrawingStateBlock1*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDrawingStateBlock1(ID2D1DrawingStateBlock1* pDrawingStateBlock1)
            : base((ID2D1DrawingStateBlock*)pDrawingStateBlock1)
        {
        }
    }
}
