/*
 * Wraps a native bounds adjustment transform. It derives directly from the transform node wrapper
 * rather than from the concrete transform. The constructor casts the pointer to the transform node
 * interface, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DBoundsAdjustmentTransform
        : D2DTransformNode,
          IBoundsAdjustmentTransform
    {
        private unsafe ID2D1BoundsAdjustmentTransform* m_pBoundsAdjustmentTransform => (ID2D1BoundsAdjustmentTransform*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DBoundsAdjustmentTransform(ID2D1BoundsAdjustmentTransform* pBoundsAdjustmentTransform)
            : base((ID2D1TransformNode*)pBoundsAdjustmentTransform)
        {
        }
    }
}
