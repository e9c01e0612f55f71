/*
 * Adds a one-argument HDC target factory that uses Specific mode, black text and an opaque white
 * background.
 */
using System;

namespace PaintDotNet.SystemLayer.GdiText
{
    public static class GdiTextRendererExtensions
    {
        public static IHdcTextRenderTarget CreateHdcTextRenderTarget(this GdiTextRenderer textRenderer, IntPtr hdc)
        {
            return textRenderer.CreateHdcTextRenderTarget(hdc, HdcRenderMode.Specific, 0x00000000, 0x00ffffff, HdcBackgroundMode.Opaque);
        }
    }
}
