/*
 * Wraps one GDI font handle built from a Font and TextRendererSettings, exposes its GDI metrics,
 * and measures and draws text with DrawTextW. The constructor turns the font into a LOGFONTW,
 * creates the handle, and reads TEXTMETRICW and outline metrics on a temporary memory DC. If the
 * metrics can't be read, the handle is deleted and the object stays usable but invalid: metric
 * properties return fixed fallbacks and drawing does nothing. DrawTextBase sends HDC targets and
 * Bgra32 bitmap targets to the same HDC routine, and both measuring and drawing end in
 * CallDrawText, which selects the font, maps TextFormatSettings to DT_ flags and restores the DC's
 * previous font. The handle belongs to this instance and is deleted by Dispose or the finalizer.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PaintDotNet.Typography;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows;
using Font = PaintDotNet.Typography.Font;
using FontFamily = PaintDotNet.Typography.FontFamily;
using Size = System.Windows.Size;

namespace PaintDotNet.SystemLayer.GdiText
{
    public sealed class GdiFontRenderer
        : ThreadAffinitizedObjectBase, IFontRenderer, ICloneable, IDisposable
    {
        private GdiTextRenderer textRenderer;
        private Font font;
        private TextRendererSettings textRendererSettings;
        /// <summary>
        /// LOGFONTW built by CreateLogFont in the constructor and passed by reference to
        /// CreateHFont.
        /// </summary>
        private NativeStructs.LOGFONTW logFont;
        /// <summary>
        /// Metrics are read once in the constructor, and the metric properties read this copy
        /// rather than querying GDI again.
        /// </summary>
        private NativeStructs.TEXTMETRICW textMetric;
        /// <summary>
        /// Stays null when GetTextMetricsW fails; the ascent, descent and slope properties treat
        /// null as having no outline metrics and fall back to textMetric or to 90 degrees.
        /// </summary>
        private NativeStructs.OUTLINETEXTMETRICW_Safe outlineTextMetric;
        /// <summary>
        /// GDI font handle owned by this instance; IntPtr.Zero marks a renderer whose metrics
        /// couldn't be read or that has been disposed, and IsValid tests exactly this.
        /// </summary>
        private IntPtr hFont;

        public bool IsValid
        {
            get
            {
                return this.hFont != IntPtr.Zero;
            }
        }

        public GdiTextRenderer TextRenderer
        {
            get
            {
                return this.textRenderer;
            }
        }

        TextRenderer IFontRenderer.TextRenderer
        {
            get
            {
                return this.textRenderer;
            }
        }

        public TextRendererSettings TextRendererSettings
        {
            get
            {
                return this.textRendererSettings;
            }
        }

        public Font Font
        {
            get
            {
                return this.font;
            }
        }

        /// <summary>
        /// Like the other metric properties, this checks IsValid first and returns a fixed fallback
        /// (0.5 here) for an invalid renderer, so a failed font still reports a nonzero height.
        /// </summary>
        public double Height
        {
            get
            {
                if (!this.IsValid)
                {
                    return 0.5;
                }

                return this.textMetric.tmHeight;
            }
        }

        public double TypographicalAscent
        {
            get
            {
                if (!this.IsValid)
                {
                    return 0.5;
                }

                // Without outline metrics this is the same as Ascent.
                if (this.outlineTextMetric == null)
                {
                    return this.Ascent;
                }
                else
                {
                    // Takes the larger of the Windows and Mac ascent values, e.g. 1800 and 1900
                    // give 1900.
                    return Math.Max(this.outlineTextMetric.baseStruct.otmAscent, this.outlineTextMetric.baseStruct.otmMacAscent);
                }
            }
        }

        public double TypographicalDescent
        {
            get
            {
                if (!this.IsValid)
                {
                    return 0.5;
                }

                if (this.outlineTextMetric == null)
                {
                    return this.Descent;
                }
                else
                {
                    // Abs makes both descents positive before taking the larger, e.g. -4 and -5
                    // give 5.
                    return Math.Max(Math.Abs(this.outlineTextMetric.baseStruct.otmDescent), Math.Abs(this.outlineTextMetric.baseStruct.otmMacDescent));
                }
            }
        }

        public double Ascent
        {
            get
            {
                if (!this.IsValid)
                {
                    return 0.5;
                }

                return this.textMetric.tmAscent;
            }
        }

        public double Descent
        {
            get
            {
                if (!this.IsValid)
                {
                    return 0.5;
                }

                return this.textMetric.tmDescent;
            }
        }

        public double MaxWidth
        {
            get
            {
                if (!this.IsValid)
                {
                    return 1;
                }

                return this.textMetric.tmMaxCharWidth;
            }
        }

        public double InternalLeading
        {
            get
            {
                // The leading and overhang properties fall back to 0 rather than 0.5 when invalid.
                return this.IsValid ? this.textMetric.tmInternalLeading : 0;
            }
        }

        public double ExternalLeading
        {
            get
            {
                return this.IsValid ? this.textMetric.tmExternalLeading : 0;
            }
        }

        public double Overhang
        {
            get
            {
                return this.IsValid ? this.textMetric.tmOverhang : 0;
            }
        }

        public bool IsSymbolFont
        {
            get
            {
                if (!this.IsValid)
                {
                    return false;
                }

                // From wingdi.h
                const byte SYMBOL_CHARSET = 2;

                return this.textMetric.tmCharSet == SYMBOL_CHARSET;
            }
        }

        public bool IsFixedWidth
        {
            get
            {
                if (!this.IsValid)
                {
                    return true;
                }

                // From wingdi.h
                const byte TMPF_FIXED_PITCH = 0x01;

                // GDI sets this bit for variable-pitch fonts despite its name, so a clear bit
                // means fixed width; an invalid renderer also reports fixed width.
                return (this.textMetric.tmPitchAndFamily & TMPF_FIXED_PITCH) == 0;
            }
        }

        public bool IsTrueType
        {
            get
            {
                if (!this.IsValid)
                {
                    return false;
                }

                // From wingdi.h
                const byte TMPF_TRUETYPE = 0x04;

                // Unlike the pitch bit, this flag means what it says and is tested for being set.
                return (this.textMetric.tmPitchAndFamily & TMPF_TRUETYPE) == TMPF_TRUETYPE;
            }
        }

        public double CharacterSlope
        {
            get
            {
                if (!this.IsValid)
                {
                    return 90;
                }

                // Without outline metrics the slope is reported as upright, 90 degrees.
                if (this.outlineTextMetric == null)
                {
                    return 90;
                }

                int rise = outlineTextMetric.baseStruct.otmsCharSlopeRise;
                int run = outlineTextMetric.baseStruct.otmsCharSlopeRun;
                // Atan2 of rise over run gives the angle from horizontal: rise 1 and run 0 give
                // pi/2, which converts to 90 degrees; rise 5 and run 1 give about 78.7 degrees.
                double slopeRadians = Math.Atan2(rise, run);
                double slopeDegrees = MathUtil.RadiansToDegrees(slopeRadians);
                return slopeDegrees;
            }
        }

        /// <summary>
        /// Validates arguments, checks thread access for both this renderer and the target, then
        /// hands off to the HDC or bitmap overload by the target's runtime type.
        /// </summary>
        public void DrawTextBase(ITextRenderTarget target, string text, Rect renderBounds, TextFormatSettings formatting)
        {
            Validate.Begin()
                .IsNotNull(target, "target")
                .IsNotNull(text, "text")
                .IsNotNull(formatting, "formatting")
                .Check();

            this.VerifyAccess();
            target.VerifyAccess();

            // An invalid renderer draws nothing and throws nothing, even for an unsupported target
            // type.
            if (this.IsValid)
            {
                // The HDC interface is tested first, so a target implementing both interfaces is
                // drawn through its HDC directly.
                IHdcTextRenderTarget hdcTarget = target as IHdcTextRenderTarget;

                if (hdcTarget != null)
                {
                    DrawText(hdcTarget, text, renderBounds, formatting);
                    return;
                }

                IBitmapTextRenderTarget bitmapTarget = target as IBitmapTextRenderTarget;

                if (bitmapTarget != null)
                {
                    DrawText(bitmapTarget, text, renderBounds, formatting);
                    return;
                }

                throw new ArgumentException("target must be typeof(HdcTextRenderTarget) or typeof(BitmapTextRenderTarget)");
            }
        }

        /// <summary>
        /// Locks the whole bitmap read-write, wraps the locked memory in a GDI+ Bitmap, and passes
        /// a DC from that bitmap to the HDC overload, so GDI writes land straight in the target's
        /// pixels.
        /// </summary>
        private void DrawText(IBitmapTextRenderTarget target, string text, Rect boundingRect, TextFormatSettings formatting)
        {
            IBitmap targetBitmap = target.Bitmap;

            using (BitmapLock targetLock = targetBitmap.LockPixels(BitmapLockIntent.ReadWrite, new Int32Rect(0, 0, targetBitmap.Width, targetBitmap.Height)))
            {
                PixelFormat bitmapPixelFormat;

                // Only Bgra32 is accepted; its byte layout matches GDI+ Format32bppArgb, so no
                // conversion is needed, and any other format throws.
                switch (target.Bitmap.PixelFormat)
                {
                    case BitmapPixelFormat.Bgra32:
                        bitmapPixelFormat = PixelFormat.Format32bppArgb;
                        break;

                    default:
                        throw new InvalidEnumArgumentException("target.Bitmap.PixelFormat");
                }

                // Built over the lock's stride and Scan0, so it must not outlive targetLock; the
                // nested using blocks dispose it first.
                using (Bitmap dcBitmap = new Bitmap(target.Bitmap.Width, target.Bitmap.Height, targetLock.Stride, bitmapPixelFormat, targetLock.Scan0))
                {
                    using (Graphics g = Graphics.FromImage(dcBitmap))
                    {
                        IntPtr hdc = IntPtr.Zero;

                        try
                        {
                            hdc = g.GetHdc();

                            // The one-argument HdcTextRenderTarget defaults to Specific mode with
                            // black text on an opaque white background, so the bounds are filled
                            // white before the text is drawn.
                            using (HdcTextRenderTarget hdcTarget = new HdcTextRenderTarget(hdc))
                            {
                                DrawText(hdcTarget, text, boundingRect, formatting);
                            }
                        }

                        finally
                        {
                            // The DC from Graphics.GetHdc has to be released before the Graphics
                            // is disposed; this finally runs inside the Graphics using block,
                            // which keeps that order even when drawing throws.
                            if (hdc != IntPtr.Zero)
                            {
                                g.ReleaseHdc(hdc);
                                hdc = IntPtr.Zero;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the lowest and third bytes and clears the top byte, converting between 0x00RRGGBB
        /// and the 0x00BBGGRR COLORREF layout; e.g. 0xFF112233 becomes 0x00332211. Applying it
        /// twice restores the low three bytes.
        /// </summary>
        private static uint ToggleRgbOrder(uint color)
        {
            uint result = (color & 0x00ff0000) >> 16 |
                          (color & 0x0000ff00) |
                          (color & 0x000000ff) << 16;
            return result;
        }

        /// <summary>
        /// In Specific mode, sets the target's colors and background mode on the DC and fills the
        /// bounds when opaque, then draws, flushes, and puts the DC's previous colors and mode
        /// back; in other modes the DC's current state is used as is.
        /// </summary>
        private void DrawText(IHdcTextRenderTarget target, string text, Rect renderBounds, TextFormatSettings formatting)
        {
            // The floating-point bounds are rounded to whole pixels once, and the same Int32Rect
            // is used for the background fill and the DrawTextW rectangle.
            Int32Rect pixelBounds = RectExtensions.RoundBound(renderBounds);

            IntPtr targetHdc = IntPtr.Zero;

            try
            {
                targetHdc = target.GetHdc();

                // Save the previous state
                uint? previousBkColor = null;
                // These stay null unless Specific mode changed them, which tells the finally block
                // what to restore.
                int? previousBkMode = null;
                uint? previousTextColor = null;

                // Set the colors if we are in specific mode
                if (target.RenderMode == HdcRenderMode.Specific)
                {
                    // Target colors are held in RGB order and are swapped to COLORREF order before
                    // reaching GDI.
                    uint bkColor = ToggleRgbOrder(target.BackColor);
                    uint textColor = ToggleRgbOrder(target.ForeColor);

                    // Each setter returns the DC's previous value, which is saved for the restore
                    // below.
                    previousBkColor = NativeMethods.SetBkColor(targetHdc, bkColor);
                    previousBkMode = NativeMethods.SetBkMode(targetHdc, target.BackMode == HdcBackgroundMode.Opaque ? NativeConstants.OPAQUE : NativeConstants.TRANSPARENT);
                    previousTextColor = NativeMethods.SetTextColor(targetHdc, textColor);

                    // Clear background for opaque mode
                    if (target.BackMode == HdcBackgroundMode.Opaque)
                    {
                        // An OPAQUE background mode alone only paints the cells behind the glyphs,
                        // so the whole pixel rectangle is filled with the background color first.
                        IntPtr bgBrushHandle = IntPtr.Zero;

                        try
                        {
                            bgBrushHandle = NativeMethods.CreateSolidBrush(bkColor);

                            NativeStructs.RECT pixelBoundsRect = new NativeStructs.RECT();
                            pixelBoundsRect.left = pixelBounds.X;
                            pixelBoundsRect.top = pixelBounds.Y;
                            // RECT takes right and bottom edges, so width and height are added to
                            // the origin; e.g. X 10 and Width 50 give right 60.
                            pixelBoundsRect.right = pixelBounds.X + pixelBounds.Width;
                            pixelBoundsRect.bottom = pixelBounds.Y + pixelBounds.Height;

                            NativeMethods.FillRect(targetHdc, ref pixelBoundsRect, bgBrushHandle);
                        }

                        finally
                        {
                            if (bgBrushHandle != IntPtr.Zero)
                            {
                                // The brush is deleted even if FillRect throws.
                                NativeMethods.DeleteObject(bgBrushHandle);
                                bgBrushHandle = IntPtr.Zero;
                            }
                        }
                    }
                }

                try
                {
                    DrawText(targetHdc, text, pixelBounds, formatting);

                    // GdiFlush completes any batched GDI calls before the DC is handed back, so
                    // the drawn pixels are in memory when this returns; the bitmap path unlocks
                    // its pixels right after.
                    NativeMethods.GdiFlush();
                }
                finally
                {
                    // Restore the previous state
                    if (previousBkColor != null)
                    {
                        // Restoring in finally puts the colors and mode back even when drawing
                        // throws.
                        NativeMethods.SetBkColor(targetHdc, previousBkColor.Value);
                    }

                    if (previousBkMode != null)
                    {
                        NativeMethods.SetBkMode(targetHdc, previousBkMode.Value);
                    }

                    if (previousTextColor != null)
                    {
                        NativeMethods.SetTextColor(targetHdc, previousTextColor.Value);
                    }
                }
            }

            finally
            {
                // ReleaseHdc gets the same handle GetHdc returned; HdcTextRenderTarget only checks
                // that they match.
                if (targetHdc != IntPtr.Zero)
                {
                    target.ReleaseHdc(targetHdc);
                    targetHdc = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Measures on a fresh memory DC compatible with the screen, so the result does not depend
        /// on any target DC; the DC is deleted in finally.
        /// </summary>
        public Size MeasureText(string text, Size proposedSize, TextFormatSettings formatting)
        {
            if (!this.IsValid)
            {
                // An invalid renderer estimates one unit per character on a single line one unit
                // high, e.g. "abc" gives 3 by 1.
                return new Size(text.Length * 1.0, 1.0);
            }

            IntPtr measureDC = IntPtr.Zero;
            // Fractional proposed sizes are floored, e.g. 100.7 by 20.2 becomes 100 by 20.
            Int32Size proposedSizeInt32 = Int32Size.Floor(proposedSize);

            try
            {
                measureDC = NativeMethods.CreateCompatibleDC(IntPtr.Zero);

                Int32Size result = this.MeasureText(
                    measureDC,
                    text,
                    proposedSizeInt32,
                    formatting);

                // The integer result converts back to a Size, so measured sizes are whole pixel
                // values.
                return (Size)result;
            }
            finally
            {
                if (measureDC != IntPtr.Zero)
                {
                    NativeMethods.DeleteDC(measureDC);
                    measureDC = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Runs DrawTextW with DT_CALCRECT, which computes the rectangle the text would occupy
        /// without drawing it, starting from a rectangle at the origin with the proposed size.
        /// </summary>
        private Int32Size MeasureText(IntPtr hdc, string text, Int32Size proposedSize, TextFormatSettings formatting)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // The all-ones AND mask keeps every flag derived from the format settings; the OR mask
            // adds DT_CALCRECT and DT_NOCLIP.
            const uint flagsUsedAND = 0xffffffff;
            const uint flagsUsedOOR = NativeConstants.DT_CALCRECT | NativeConstants.DT_NOCLIP;

            Int32Rect callRect = new Int32Rect(0, 0, proposedSize.Width, proposedSize.Height);
            CallDrawText(hdc, text, ref callRect, formatting, flagsUsedAND, flagsUsedOOR);
            // CallDrawText writes the resulting edges back into callRect: with word breaking the
            // proposed width limits line length and the bottom moves to fit the text, while on a
            // single line the right edge moves instead.
            return callRect.Size();
        }

        /// <summary>
        /// Draws into the given integer bounds with the flags from the format settings unchanged:
        /// the AND mask keeps them all and the OR mask adds none.
        /// </summary>
        private void DrawText(IntPtr hdc, string text, Int32Rect boundingRect, TextFormatSettings formatting)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            const uint flagsUsedAND = 0xffffffff;
            const uint flagsUsedOOR = 0;
            CallDrawText(hdc, text, ref boundingRect, formatting, flagsUsedAND, flagsUsedOOR);
        }

        /// <summary>
        /// Builds a RECT from proposedRect, turns each TextFormatSettings field into DT_ flags,
        /// applies the caller's masks, draws with this renderer's font selected, and writes the
        /// rectangle DrawTextW leaves back to proposedRect. Any enum value not handled below throws
        /// InvalidEnumArgumentException before the DC is touched.
        /// </summary>
        private int CallDrawText(IntPtr hdc, string text, ref Int32Rect proposedRect, TextFormatSettings textFormatInfo, uint uFormatAND, uint uFormatOOR)
        {
            if (hdc == IntPtr.Zero)
            {
                throw new ArgumentNullException("hdc");
            }

            NativeStructs.RECT nativeRect = new NativeStructs.RECT();
            nativeRect.left = proposedRect.X;
            nativeRect.top = proposedRect.Y;
            nativeRect.right = proposedRect.X + proposedRect.Width;
            nativeRect.bottom = proposedRect.Y + proposedRect.Height;

            uint uFormat = 0;

            switch (textFormatInfo.HorizontalTextAlignment)
            {
                case HorizontalTextAlignment.Left:
                    uFormat |= NativeConstants.DT_LEFT;
                    break;

                case HorizontalTextAlignment.Right:
                    uFormat |= NativeConstants.DT_RIGHT;
                    break;

                case HorizontalTextAlignment.Center:
                    uFormat |= NativeConstants.DT_CENTER;
                    break;

                default:
                    throw new InvalidEnumArgumentException();
            }

            switch (textFormatInfo.LineBreaking)
            {
                case LineBreaking.WordBreak:
                    uFormat |= NativeConstants.DT_WORDBREAK;
                    break;

                case LineBreaking.SingleLine:
                    break;

                default:
                    throw new InvalidEnumArgumentException();
            }

            switch (textFormatInfo.EllipsisStyle)
            {
                case EllipsisStyle.End:
                    uFormat |= NativeConstants.DT_END_ELLIPSIS;
                    break;

                case EllipsisStyle.Word:
                    uFormat |= NativeConstants.DT_WORD_ELLIPSIS;
                    break;

                case EllipsisStyle.Path:
                    uFormat |= NativeConstants.DT_PATH_ELLIPSIS;
                    break;

                case EllipsisStyle.None:
                    break;

                default:
                    throw new InvalidEnumArgumentException();
            }

            switch (textFormatInfo.PrefixStyle)
            {
                case PrefixStyle.Show:
                    // DrawText always supports this
                    break;

                case PrefixStyle.Hide:
                    uFormat |= NativeConstants.DT_HIDEPREFIX;
                    break;

                case PrefixStyle.PrefixOnly:
                    uFormat |= NativeConstants.DT_PREFIXONLY;
                    break;

                case PrefixStyle.AlwaysIndicate:
                    uFormat |= NativeConstants.DT_NOPREFIX;
                    break;

                default:
                    throw new InvalidEnumArgumentException();
            }

            // The masks are applied after all settings are mapped, so uFormatAND can strip a
            // mapped flag and uFormatOOR can force one regardless of the settings.
            uFormat &= uFormatAND;
            uFormat |= uFormatOOR;

            IntPtr savedHFont = IntPtr.Zero;
            int nResult;

            try
            {
                // The font is selected only for this call, and the DC's previous font is selected
                // back in finally, so the caller's DC keeps its font.
                savedHFont = NativeMethods.SelectObject(hdc, this.hFont);

                // DrawTextW returns the height of the text, or 0 on failure; with DT_CALCRECT it
                // also updates nativeRect.
                nResult = NativeMethods.DrawTextW(
                    hdc,
                    text,
                    text.Length,
                    ref nativeRect,
                    uFormat);

                // Zero is treated as failure, so proposedRect is written only on success.
                if (nResult == 0)
                {
                    throw new Win32Exception("DrawTextW() returned 0");
                }

                proposedRect = Int32RectUtil.FromEdges(nativeRect.left, nativeRect.top, nativeRect.right, nativeRect.bottom);
                return nResult;
            }

            finally
            {
                if (savedHFont != IntPtr.Zero)
                {
                    NativeMethods.SelectObject(hdc, savedHFont);
                }
            }
        }

        /// <summary>
        /// Scales the height, maps style flags to weight, italic, underline and strike-out,
        /// requests the default character set, limits the face name length and maps the quality
        /// setting.
        /// </summary>
        private static NativeStructs.LOGFONTW CreateLogFont(FontFamily family, double height, FontHeightType heightType, FontStyleFlags styleFlags, GdiTextQuality quality)
        {
            NativeStructs.LOGFONTW logFont = new NativeStructs.LOGFONTW();

            // Scales the height by UI.LogPixels / 72, e.g. height 12 with LogPixels 96 gives 12 *
            // 96 / 72 = 16.
            double dw = height * UI.LogPixels / 72.0;

            double effectiveHeight;
            switch (heightType)
            {
                // GDI reads a negative lfHeight as the character (em) height and a positive one as
                // the full cell height including internal leading, so Em heights are negated: 16
                // becomes -16.
                case FontHeightType.Em:
                    // "m" height specified, negate it
                    effectiveHeight = -dw;
                    break;

                case FontHeightType.Pixels:
                    effectiveHeight = dw;
                    break;

                default:
                    throw new InvalidEnumArgumentException();
            }

            // Rounded to the nearest integer, e.g. 14.67 becomes 15.
            logFont.lfHeight = (int)Math.Round(effectiveHeight);
            logFont.lfWeight = styleFlags.IsBold() ? NativeConstants.FW_BOLD : NativeConstants.FW_NORMAL;
            logFont.lfItalic = (byte)(styleFlags.IsItalic() ? NativeConstants.TRUE : NativeConstants.FALSE);
            logFont.lfUnderline = (byte)(styleFlags.IsUnderline() ? NativeConstants.TRUE : NativeConstants.FALSE);
            logFont.lfStrikeOut = (byte)(styleFlags.IsStrikeout() ? NativeConstants.TRUE : NativeConstants.FALSE);
            logFont.lfCharSet = NativeConstants.DEFAULT_CHARSET;

            const int faceNameMaxLength = NativeConstants.LF_FACESIZE;

            if (family.Name.Length > faceNameMaxLength)
            {
                logFont.lfFaceName = family.Name.Substring(0, faceNameMaxLength);
            }
            else
            {
                logFont.lfFaceName = family.Name;
            }

            // Draft turns anti-aliasing off, and the other values select grayscale or ClearType
            // quality; unknown values throw.
            switch (quality)
            {
                case GdiTextQuality.Draft:
                    logFont.lfQuality = NativeConstants.NONANTIALIASED_QUALITY;
                    break;

                case GdiTextQuality.AntiAliased:
                    logFont.lfQuality = NativeConstants.ANTIALIASED_QUALITY;
                    break;

                case GdiTextQuality.ClearTypeAntiAliased:
                    logFont.lfQuality = NativeConstants.CLEARTYPE_QUALITY;
                    break;

                default:
                    throw new InvalidEnumArgumentException();
            }

            return logFont;
        }

        /// <summary>
        /// A NULL handle throws, so the constructor fails here rather than producing an invalid
        /// renderer; only a metrics failure later leaves hFont zero.
        /// </summary>
        private static IntPtr CreateHFont(ref NativeStructs.LOGFONTW logFont)
        {
            IntPtr result = NativeMethods.CreateFontIndirectW(ref logFont);

            if (result == IntPtr.Zero)
            {
                throw new Win32Exception("CreateFontIndirectW() returned NULL");
            }

            return result;
        }

        /// <summary>
        /// Quality comes from GdiTextRendererSettings when given; other settings map AntiAliasing
        /// on to AntiAliased and off to Draft, so ClearType is reached only through GDI settings.
        /// </summary>
        internal GdiFontRenderer(GdiTextRenderer textRenderer, Font font, TextRendererSettings textRendererSettings)
        {
            this.textRenderer = textRenderer;
            this.font = font;
            this.textRendererSettings = textRendererSettings;

            GdiTextQuality quality;

            if (textRendererSettings is GdiTextRendererSettings)
            {
                quality = ((GdiTextRendererSettings)textRendererSettings).TextQuality;
            }
            else
            {
                quality = textRendererSettings.AntiAliasing ? GdiTextQuality.AntiAliased : GdiTextQuality.Draft;
            }

            this.logFont = CreateLogFont(font.FontFamily, font.Height, font.HeightType, font.StyleFlags, quality);
            this.hFont = CreateHFont(ref this.logFont);

            IntPtr metricHDC = IntPtr.Zero;

            try
            {
                metricHDC = NativeMethods.CreateCompatibleDC(IntPtr.Zero);
                NativeMethods.SelectObject(metricHDC, this.hFont);

                // textMetric is filled through out, and on failure IsValid becomes false, so the
                // properties never read whatever the failed call left there.
                bool success = NativeMethods.GetTextMetricsW(metricHDC, out this.textMetric);

                if (!success)
                {
                    // The error code is read before DeleteObject, which could otherwise replace
                    // it.
                    int lastError = Marshal.GetLastWin32Error();

                    // Deleting and zeroing the handle makes this renderer invalid instead of
                    // throwing; the failure is logged as a warning, and outlineTextMetric stays
                    // null.
                    NativeMethods.DeleteObject(this.hFont);
                    this.hFont = IntPtr.Zero;

                    Tracing.Log(TraceType.Warning, string.Format("The '{0}' font could not be created. GetTextMetricsW() returned FALSE, and GetLastError() returned {1}", font.FontFamily.Name, lastError), font);
                }
                else
                {
                    // Outline metrics are fetched only after the plain metrics succeed.
                    NativeUtilities.GetOutlineTextMetricSafe(metricHDC, out this.outlineTextMetric);
                }
            }

            finally
            {
                if (metricHDC != IntPtr.Zero)
                {
                    NativeMethods.DeleteDC(metricHDC);
                    metricHDC = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// A clone builds its own handle from the same font and settings rather than sharing hFont,
        /// so each instance deletes only its own handle.
        /// </summary>
        private GdiFontRenderer(GdiFontRenderer cloneMe)
            : this(cloneMe.textRenderer, cloneMe.Font, cloneMe.TextRendererSettings)
        {
        }

        /// <summary>
        /// The finalizer still deletes the handle because it is unmanaged; Dispose suppresses the
        /// finalizer once done.
        /// </summary>
        ~GdiFontRenderer()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public GdiFontRenderer Clone()
        {
            return new GdiFontRenderer(this);
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Both paths delete the handle; zeroing it makes later calls do nothing and turns IsValid
        /// false, so a disposed renderer draws nothing and returns fallback metrics.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this.hFont != IntPtr.Zero)
            {
                NativeMethods.DeleteObject(this.hFont);
                this.hFont = IntPtr.Zero;
            }
        }
    }
}
