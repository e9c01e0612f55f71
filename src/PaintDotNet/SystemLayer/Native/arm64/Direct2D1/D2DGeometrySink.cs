/*
 * Wraps a native ID2D1GeometrySink on top of the simplified-sink wrapper. The full sink interface
 * extends the simplified one, so the constructor can pass the same pointer down as
 * ID2D1SimplifiedGeometrySink.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DGeometrySink
        : D2DSimplifiedGeometrySink
        , IGeometrySink
    {
        internal unsafe D2DGeometrySink(ID2D1GeometrySink* pResource)
            : base((ID2D1SimplifiedGeometrySink*)pResource)
        {
        }

        /// <summary>
        /// Reads the shared pointer back as the full sink interface.
        /// </summary>
        private unsafe ID2D1GeometrySink* m_pGeometrySink
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1GeometrySink*)GetNativeObjectNoAddRef();
        }
    }
}
