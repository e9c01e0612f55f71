/*
 * Wraps a native geometry as a resource. The constructor casts the pointer for the resource base,
 * and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DGeometry
        : D2DResource,
          IGeometry
    {
        private unsafe ID2D1Geometry* m_pGeometry => (ID2D1Geometry*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DGeometry(ID2D1Geometry* pGeometry)
            : base((ID2D1Resource*)pGeometry)
        {
        }
    }
}
