/*
 * Wraps the extended bitmap brush interface. The constructor passes the pointer to the bitmap
 * brush base as the base interface type, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal partial class D2DBitmapBrush1
        : D2DBitmapBrush,
          IBitmapBrush1
    {
        private unsafe ID2D1BitmapBrush1* m_pBitmapBrush1 => (ID2D1BitmapBrush1*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DBitmapBrush1(ID2D1BitmapBrush1* pBitmapBrush1)
            : base((ID2D1BitmapBrush*)pBitmapBrush1)
        {
        }

    }
}
