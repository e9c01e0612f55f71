/*
 * Wraps a native blend transform as a concrete transform. The constructor casts the pointer to the
 * concrete transform interface for the base, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DBlendTransform
        : D2DConcreteTransform,
          IBlendTransform
    {
        private unsafe ID2D1BlendTransform* m_pBlendTransform => (ID2D1BlendTransform*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DBlendTransform(ID2D1BlendTransform* pBlendTransform)
            : base((ID2D1ConcreteTransform*)pBlendTransform)
        {
        }
    }
}
