/*
 * Wraps a native ID2D1RectangleGeometry as an IRectangleGeometry, with the pointer held by the
 * geometry base.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DRectangleGeometry
        : D2DGeometry
        , IRectangleGeometry
    {
        internal unsafe D2DRectangleGeometry(ID2D1RectangleGeometry* pRectangleGeometry)
            : base((ID2D1Geometry*)pRectangleGeometry)
        {
        }

        /// <summary>
        /// Casts the base pointer back to the rectangle geometry interface given to the
        /// constructor.
        /// </summary>
        private unsafe ID2D1RectangleGeometry* m_pRectangleGeometry
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1RectangleGeometry*)GetNativeObjectNoAddRef();
        }
    }
}
