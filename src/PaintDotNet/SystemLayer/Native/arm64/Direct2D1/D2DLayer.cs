/*
 * Wraps a native ID2D1Layer as an ILayer. The resource base holds the pointer as an ID2D1Resource.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DLayer
        : D2DResource
        , ILayer
    {
        internal unsafe D2DLayer(ID2D1Layer* pLayer)
            : base((ID2D1Resource*)pLayer)
        {
        }

        /// <summary>
        /// Casts the base's pointer back to the layer interface the constructor accepted.
        /// </summary>
        private unsafe ID2D1Layer* m_pLayer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Layer*)GetNativeObjectNoAddRef();
        }
    }
}
