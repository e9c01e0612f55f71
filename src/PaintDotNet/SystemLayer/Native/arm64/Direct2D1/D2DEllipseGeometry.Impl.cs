/*
 * Wraps a native ellipse geometry as a geometry. The constructor casts its pointer to the geometry
 * interface for the base, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DEllipseGeometry
        : D2DGeometry,
          IEllipseGeometry
    {
        private unsafe ID2D1EllipseGeometry* m_pEllipseGeometry => (ID2D1EllipseGeometry*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DEllipseGeometry(ID2D1EllipseGeometry* pEllipseGeometry)
            : base((ID2D1Geometry*)pEllipseGeometry)
        {
        }
    }
}
