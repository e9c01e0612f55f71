/*
 * Wraps a native border transform as a concrete transform. The constructor casts the pointer to
 * the concrete transform interface for the base, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DBorderTransform
        : D2DConcreteTransform,
          IBorderTransform
    {
        private unsafe ID2D1BorderTransform* m_pBorderTransform => (ID2D1BorderTransform*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DBorderTransform(ID2D1BorderTransform* pBorderTransform)
            : base((ID2D1ConcreteTransform*)pBorderTransform)
        {
        }
    }
}
