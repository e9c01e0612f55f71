/*
 * Extends the path geometry wrapper for ID2D1PathGeometry1. That interface derives from
 * ID2D1PathGeometry, so the pointer is passed down as the older type.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DPathGeometry1
        : D2DPathGeometry
        , IPathGeometry1
    {
        internal unsafe D2DPathGeometry1(ID2D1PathGeometry1* pPathGeometry1)
            : base((ID2D1PathGeometry*)pPathGeometry1)
        {
        }

        /// <summary>
        /// Reads the same stored pointer as the newer path geometry interface.
        /// </summary>
        private unsafe ID2D1PathGeometry1* m_pPathGeometry1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1PathGeometry1*)GetNativeObjectNoAddRef();
        }
    }
}
