/*
 * Wraps a native ID2D1SimplifiedGeometrySink as an ISimplifiedGeometrySink. It serves as the base
 * for the full geometry sink wrapper and passes its pointer up as IUnknown.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DSimplifiedGeometrySink
        : D2DObject
        , ISimplifiedGeometrySink
    {
        internal unsafe D2DSimplifiedGeometrySink(ID2D1SimplifiedGeometrySink* pSimplifiedGeometrySink)
            : base((IUnknown*)pSimplifiedGeometrySink)
        {
        }

        /// <summary>
        /// Reads the pointer as the simplified sink interface. Derived sinks share the same
        /// pointer, so this cast also holds for them.
        /// </summary>
        private unsafe ID2D1SimplifiedGeometrySink* m_pSimplifiedGeometrySink
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1SimplifiedGeometrySink*)GetNativeObjectNoAddRef();
        }
    }
}
