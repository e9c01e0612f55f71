using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11
{
    internal unsafe partial class D3D11DeviceContext
    {
        /// <summary>
        /// Binds the scissor rectangles of the rasterizer stage, one per viewport; an empty span
        /// unbinds them all. RectInt32 holds a position and a size, so each is converted to the
        /// native left/top/right/bottom form.
        /// </summary>
        public void RSSetScissorRects(ReadOnlySpan<RectInt32> scissorRects)
        {
            int count = scissorRects.Length;
            RECT[]? heapRects = count > 16 ? new RECT[count] : null;
            Span<RECT> nativeRects = heapRects ?? stackalloc RECT[16];
            for (int i = 0; i < count; ++i)
            {
                RectInt32 rect = scissorRects[i];
                nativeRects[i] = new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }

            using SelfHandle self = AcquireSelfHandle();
            fixed (RECT* pNativeRects = nativeRects)
            {
                self.pD3D11DeviceContext->RSSetScissorRects((uint)count, count == 0 ? null : pNativeRects);
            }
        }
    }
}
