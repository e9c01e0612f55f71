/*
 * Wraps a native ID2D1StrokeStyle as an IStrokeStyle. The resource base stores the pointer, and
 * the class also declares a field for a managed dash list.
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
    internal class D2DStrokeStyle
        : D2DResource
        , IStrokeStyle
    {
        internal unsafe D2DStrokeStyle(ID2D1StrokeStyle* pStrokeStyle)
            : base((ID2D1Resource*)pStrokeStyle)
        {
        }

        private unsafe ID2D1StrokeStyle* m_pStrokeStyle
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1StrokeStyle*)GetNativeObjectNoAddRef();
        }
        /// <summary>
        /// Starts null. The dash list is a plain list of floats, and the class has no Dispose
        /// override to release it.
        /// </summary>
        private IReadOnlyList<float>? m_dashes = null;
    }
}
