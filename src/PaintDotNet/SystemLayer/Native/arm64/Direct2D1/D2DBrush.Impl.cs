/*
 * Wraps a native brush as a resource. The constructor passes the pointer to the resource base, and
 * the private accessor casts it back to the brush interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DBrush
        : D2DResource,
          IBrush
    {
        private unsafe ID2D1Brush* m_pBrush => (ID2D1Brush*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DBrush(ID2D1Brush* pBrush)
            : base((ID2D1Resource*)pBrush)
        {
        }

    }
}
