/*
 * Wraps a native ID2D1RoundedRectangleGeometry as an IRoundedRectangleGeometry. The geometry base
 * stores the pointer as an ID2D1Geometry.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DRoundedRectangleGeometry
        : D2DGeometry
        , IRoundedRectangleGeometry
    {
        internal unsafe D2DRoundedRectangleGeometry(ID2D1RoundedRectangleGeometry* pRoundedRectangleGeometry)
            : base((ID2D1Geometry*)pRoundedRectangleGeometry)
        {
        }

        /// <summary>
        /// Re-reads the stored geometry pointer as the rounded rectangle interface.
        /// </summary>
        private unsafe ID2D1RoundedRectangleGeometry* m_pRoundedRectangleGeometry
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1RoundedRectangleGeometry*)GetNativeObjectNoAddRef();
        }
    }
}
