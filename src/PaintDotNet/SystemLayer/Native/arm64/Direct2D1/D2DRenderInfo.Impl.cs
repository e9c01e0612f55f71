/*
 * Wraps native render info as an effect author object. Its pointer goes to the base as IUnknown,
 * and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DRenderInfo
        : D2DEffectAuthorObject,
          IRenderInfo
    {
        private unsafe ID2D1RenderInfo* m_pRenderInfo => (ID2D1RenderInfo*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DRenderInfo(ID2D1RenderInfo* pRenderInfo)
            : base((IUnknown*)pRenderInfo)
        {
        }
    }
}
