/*
 * Creates GDI font renderers and HDC render targets, and chooses default renderer settings by
 * intent. UI intent follows the system's current font-smoothing settings read through
 * SystemParametersInfoW, while Data intent always uses grayscale anti-aliasing.
 */
using PaintDotNet.Typography;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer.GdiText
{
    public sealed class GdiTextRenderer
        : TextRenderer
    {
        /// <summary>
        /// Each call creates a new GdiFontRenderer with its own GDI font handle.
        /// </summary>
        public override IFontRenderer CreateFontRenderer(Font font, TextRendererSettings settings)
        {
            return new GdiFontRenderer(this, font, settings);
        }

        public IHdcTextRenderTarget CreateHdcTextRenderTarget(IntPtr hdc, HdcRenderMode renderMode, uint foreColor, uint backColor, HdcBackgroundMode backgroundMode)
        {
            return new HdcTextRenderTarget(hdc, renderMode, foreColor, backColor, backgroundMode);
        }

        /// <summary>
        /// Smoothing switched off gives Draft; when it is on, the smoothing type picks AntiAliased
        /// for standard and ClearTypeAntiAliased for ClearType, and any other type falls back to
        /// Draft. A failed first query throws.
        /// </summary>
        private unsafe static GdiTextQuality GetCurrentUITextQuality()
        {
            uint isFontSmoothingEnabled;
            bool success = true;

            // The values are written into stack locals through raw pointers, which is why the
            // method is unsafe.
            success = NativeMethods.SystemParametersInfoW(NativeConstants.SPI_GETFONTSMOOTHING, 0, new IntPtr(&isFontSmoothingEnabled), 0);

            if (!success)
            {
                int lastError = Marshal.GetLastWin32Error();
                NativeUtilities.ThrowOnWin32Error("SystemParametersInfoW(SPI_GETFONTSMOOTHING) returned FALSE", lastError);
            }

            uint fontSmoothingType;
            success = NativeMethods.SystemParametersInfoW(NativeConstants.SPI_GETFONTSMOOTHINGTYPE, 0, new IntPtr(&fontSmoothingType), 0);

            if (isFontSmoothingEnabled == 0)
            {
                return GdiTextQuality.Draft;
            }
            else if (fontSmoothingType == NativeConstants.FE_FONTSMOOTHINGSTANDARD)
            {
                return GdiTextQuality.AntiAliased;
            }
            else if (fontSmoothingType == NativeConstants.FE_FONTSMOOTHINGCLEARTYPE)
            {
                return GdiTextQuality.ClearTypeAntiAliased;
            }
            else
            {
                return GdiTextQuality.Draft;
            }
        }

        protected override TextRendererSettings CreateDefaultRendererSettings(TextRenderIntent intent)
        {
            switch (intent)
            {
                case TextRenderIntent.UI:
                    return new GdiTextRendererSettings(GetCurrentUITextQuality());

                case TextRenderIntent.Data:
                    return new GdiTextRendererSettings(GdiTextQuality.AntiAliased);

                default:
                    throw new InvalidEnumArgumentException();
            }
        }
    }
}
