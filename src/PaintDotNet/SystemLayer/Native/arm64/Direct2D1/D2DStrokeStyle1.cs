/*
 * Extends the stroke style wrapper for ID2D1StrokeStyle1. That interface derives from
 * ID2D1StrokeStyle, so the constructor passes the pointer down as the older type.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DStrokeStyle1
        : D2DStrokeStyle
        , IStrokeStyle1
    {
        internal unsafe D2DStrokeStyle1(ID2D1StrokeStyle1* pStrokeStyle1)
            : base((ID2D1StrokeStyle*)pStrokeStyle1)
        {
        }

        /// <summary>
        /// Reads the shared pointer as the newer stroke style interface.
        /// </summary>
        private unsafe ID2D1StrokeStyle1* m_pStrokeStyle1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1StrokeStyle1*)GetNativeObjectNoAddRef();
        }
    }
}
