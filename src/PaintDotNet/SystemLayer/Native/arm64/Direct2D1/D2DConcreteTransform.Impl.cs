/*
 * Wraps a native concrete transform as a transform node. It is the shared base of the blend and
 * border transform wrappers, which pass their pointers through it cast to this interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DConcreteTransform
        : D2DTransformNode,
          IConcreteTransform
    {
        private unsafe ID2D1ConcreteTransform* m_pConcreteTransform => (ID2D1ConcreteTransform*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DConcreteTransform(ID2D1ConcreteTransform* pConcreteTransform)
            : base((ID2D1TransformNode*)pConcreteTransform)
        {
        }
    }
}
