/*
 * Wraps a native color context as a resource. The constructor casts its pointer to the resource
 * interface for the base, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DColorContext
        : D2DResource,
          IColorContext
    {
        private unsafe ID2D1ColorContext* m_pColorContext => (ID2D1ColorContext*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DColorContext(ID2D1ColorContext* pColorContext)
            : base((ID2D1Resource*)pColorContext)
        {
        }
    }
}
