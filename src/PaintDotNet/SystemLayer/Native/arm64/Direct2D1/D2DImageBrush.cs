/*
 * Wraps a native ID2D1ImageBrush as an IImageBrush, with the pointer stored by the brush base as
 * ID2D1Brush.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DImageBrush
        : D2DBrush
        , IImageBrush
    {
        internal unsafe D2DImageBrush(ID2D1ImageBrush* pImageBrush)
            : base((ID2D1Brush*)pImageBrush)
        {
        }

        /// <summary>
        /// Valid only because the constructor accepts nothing but an image brush pointer.
        /// </summary>
        private unsafe ID2D1ImageBrush* m_pImageBrush
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1ImageBrush*)GetNativeObjectNoAddRef();
        }
    }
}
