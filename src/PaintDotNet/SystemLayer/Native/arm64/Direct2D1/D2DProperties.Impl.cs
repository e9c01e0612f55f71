/*
 * Wraps native properties as an effect author object. Its pointer goes to the base as IUnknown,
 * and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DProperties
        : D2DEffectAuthorObject,
          IProperties
    {
        private unsafe ID2D1Properties* m_pProperties => (ID2D1Properties*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DProperties(ID2D1Properties* pProperties)
            : base((IUnknown*)pProperties)
        {
        }
    }
}
