/*
 * Wraps a native ID2D1SolidColorBrush as an ISolidColorBrush, with the pointer stored by the brush
 * base as ID2D1Brush.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DSolidColorBrush
        : D2DBrush
        , ISolidColorBrush
    {
        internal unsafe D2DSolidColorBrush(ID2D1SolidColorBrush* pSolidColorBrush)
            : base((ID2D1Brush*)pSolidColorBrush)
        {
        }

        /// <summary>
        /// Casts the brush pointer back to the solid color interface.
        /// </summary>
        private unsafe ID2D1SolidColorBrush* m_pSolidColorBrush
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1SolidColorBrush*)GetNativeObjectNoAddRef();
        }
    }
}
