/*
 * Extends the gradient stop wrapper for ID2D1GradientStopCollection1, which derives from the older
 * interface. That derivation lets the constructor pass the pointer to the base as
 * ID2D1GradientStopCollection.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DGradientStopCollection1
        : D2DGradientStopCollection
        , IGradientStopCollection1
    {
        internal unsafe D2DGradientStopCollection1(ID2D1GradientStopCollection1* pGradientStopCollection1)
            : base((ID2D1GradientStopCollection*)pGradientStopCollection1)
        {
        }

        private unsafe ID2D1GradientStopCollection1* m_pGradientStopCollection1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1GradientStopCollection1*)GetNativeObjectNoAddRef();
        }
        /// <summary>
        /// A separate list from the base's m_gradientStops, which is private and cannot be reached
        /// here. It starts null, and no disposal logic touches it.
        /// </summary>
        private IReadOnlyList<GradientStopFloat>? m_gradientStops1 = null;
    }
}
