/*
 * Wraps a native ID2D1GradientStopCollection as an IGradientStopCollection, with the pointer
 * stored by the resource base. The class also declares a field for a managed list of stops.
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
    internal class D2DGradientStopCollection
        : D2DResource
        , IGradientStopCollection
    {
        internal unsafe D2DGradientStopCollection(ID2D1GradientStopCollection* pGradientStopCollection)
            : base((ID2D1Resource*)pGradientStopCollection)
        {
        }

        private unsafe ID2D1GradientStopCollection* m_pGradientStopCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1GradientStopCollection*)GetNativeObjectNoAddRef();
        }
        /// <summary>
        /// Starts null. The class has no Dispose override, so nothing here releases or clears the
        /// list, unlike the reference fields in the brush wrappers.
        /// </summary>
        private IReadOnlyList<GradientStopFloat>? m_gradientStops = null;
    }
}
