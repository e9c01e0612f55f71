/*
 * Wraps a native effect context as an effect author object. Its pointer goes to the base as
 * IUnknown, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DEffectContext
        : D2DEffectAuthorObject,
          IEffectContext
    {
        private unsafe ID2D1EffectContext* m_pEffectContext => (ID2D1EffectContext*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DEffectContext(ID2D1EffectContext* pEffectContext)
            : base((IUnknown*)pEffectContext)
        {
        }
    }
}
