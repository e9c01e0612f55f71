/*
 * Wraps a native transform node as an effect author object. It is the base of the concrete and
 * bounds adjustment transform wrappers, and its pointer goes to the base as IUnknown.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DTransformNode
        : D2DEffectAuthorObject,
          ITransformNode
    {
        private unsafe ID2D1TransformNode* m_pTransformNode => (ID2D1TransformNode*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DTransformNode(ID2D1TransformNode* pTransformNode)
            : base((IUnknown*)pTransformNode)
        {
        }
    }
}
