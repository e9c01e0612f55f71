/*
 * Wraps a native Direct2D factory. Its pointer goes to the object base as IUnknown, and the
 * private accessor casts it back.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DFactory
        : D2DObject,
          IDirect2DFactory
    {
        private unsafe ID2D1Factory* m_pFactory => (ID2D1Factory*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DFactory(ID2D1Factory* pFactory)
            : base((IUnknown*)pFactory)
        {
        }
    }
}
