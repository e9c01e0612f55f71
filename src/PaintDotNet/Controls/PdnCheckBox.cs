/*
 * Measures and paints a check box glyph with its label through one routine, MeasureAndDraw, which
 * either paints or, with drawing off, only computes a content size. Painting arrives from the base
 * class through OnPaintCheckBox, while GetPreferredSize runs the same routine without drawing, and
 * OnLayout uses that size to resize the client area when AutoSize is on. The glyph is drawn by the
 * visual-style renderer when styling is in use, and falls back to the classic ControlPaint glyph
 * if the renderer throws InvalidOperationException. The glyph's right edge plus a small gap
 * decides where the DirectWrite label begins, so glyph measurement must come before text layout.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Drawing;
using PaintDotNet.DirectWrite;
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using PaintDotNet.VisualStyling;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using IDeviceContext = System.Drawing.IDeviceContext;
using SystemColors = System.Drawing.SystemColors;
using TextMetrics = PaintDotNet.DirectWrite.TextMetrics;

namespace PaintDotNet.Controls
{
    using TextAlignment = PaintDotNet.DirectWrite.TextAlignment;
    internal sealed class PdnCheckBox : PdnCheckBoxBase
    {
        /// <summary>
        /// Becomes true on the first ForeColor assignment and is never cleared, so from then on the
        /// getter returns the stored color instead of the theme default.
        /// </summary>
        private bool isForeColorSet;
        /// <summary>
        /// One brush is reused for every paint; its Color is overwritten just before each text
        /// draw.
        /// </summary>
        private SolidColorBrush textBrush = new SolidColorBrush();

        public PdnCheckBox()
        {
            Name = nameof(PdnCheckBox);
        }

        /// <inheritdoc/>
        public override Color ForeColor
        {
            get
            {
                // The theme is read on every get, so a check box whose color was never assigned
                // follows the current theme without being updated.
                if (!isForeColorSet)
                {
                    if (ThemeConfig.EffectiveTheme == PdnTheme.Aero)
                    {
                        return AeroColors.FormTextColor;
                    }
                    else
                    {
                        return SystemColors.WindowText;
                    }
                }
                else
                {
                    return base.ForeColor;
                }
            }

            set
            {
                this.isForeColorSet = true;
                base.ForeColor = value;
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Each proposed dimension is capped at short.MaxValue; for example, a proposed width
            // of int.MaxValue becomes 32767 before it is used as the text wrapping limit.
            Size size = new Size(Math.Min(short.MaxValue, proposedSize.Width), Math.Min(short.MaxValue, proposedSize.Height));

            // The Graphics serves only as a device context for measuring and is disposed when the
            // method returns.
            using var g = this.CreateGraphics();

            // With drawing off, MeasureAndDraw clears nothing, paints no glyph and draws into a
            // null context; the unchecked state only chooses which styled glyph is measured.
            Size measuredSize = MeasureAndDraw(
                g,
                size.Width,
                false,
                CheckBoxState.UncheckedNormal,
                false,
                false);

            // Padding is added outside the measured content; for example, content of 120x16 with
            // Padding of 2 on every side gives 124x20.
            return new Size(measuredSize.Width + Padding.Horizontal, measuredSize.Height + Padding.Vertical);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (AutoSize)
            {
                Size clientSize = ClientSize;
                // The current client size is passed as the proposal, so the present width bounds
                // how the label wraps.
                Size prefSize = GetPreferredSize(clientSize);

                switch (GetAutoSizeMode())
                {
                    case AutoSizeMode.GrowAndShrink:
                        {
                            ClientSize = prefSize;
                            break;
                        }
                    case AutoSizeMode.GrowOnly:
                        {
                            // GrowOnly keeps the larger of each dimension; for example, a client
                            // size of 200x10 with a preferred size of 150x20 becomes 200x20.
                            ClientSize = new Size(Math.Max(clientSize.Width, prefSize.Width), Math.Max(clientSize.Height, prefSize.Height));
                            break;
                        }
                }
            }

            base.OnLayout(levent);
        }

        protected override void OnPaintCheckBox(
            IDeviceContext dc,
            CheckBoxState checkBoxState,
            bool drawFocusCues,
            bool drawKeyboardCues)
        {
            // The client width is the wrapping limit when painting, whereas measurement uses the
            // proposed width.
            MeasureAndDraw(dc, this.ClientSize.Width, true, checkBoxState, drawFocusCues, drawKeyboardCues);
        }

        /// <summary>
        /// Returns the content size: the width is the right edge of the text rectangle measured
        /// from x = 0, so it includes the glyph and the gap, and the height is the text height
        /// alone, without regard to the glyph's height.
        /// </summary>
        private Size MeasureAndDraw(
            IDeviceContext dc,
            int maxWidth,
            bool enableDrawing,
            CheckBoxState checkBoxState,
            bool drawFocusCues,
            bool drawKeyboardCues)
        {
            // Clear out the background
            if (enableDrawing)
            {
                // A translucent BackColor on a control that supports transparent backgrounds is
                // not cleared here; every other case is filled with GDI using only the color's
                // blue, green and red channels.
                if (!GetStyle(ControlStyles.SupportsTransparentBackColor) || BackColor.A == 255)
                {
                    using HdcScope hdc = dc.UseHdc();
                    GdiPaint.ClearRect(hdc, ClientRectangle, ((ColorBgra32)BackColor).Bgr);
                }
            }

            int checkBoxWidth;

            if (UseVisualStyling)
            {
                try
                {
                    // The returned value is the glyph's right edge in pixels, which later sets the
                    // left edge of the text.
                    checkBoxWidth = this.MeasureAndDrawStyledBox(dc, enableDrawing, checkBoxState);
                }
                catch (InvalidOperationException)
                {
                    checkBoxWidth = this.MeasureAndDrawClassicBox(dc, enableDrawing, checkBoxState);
                }
            }
            else
            {
                checkBoxWidth = this.MeasureAndDrawClassicBox(dc, enableDrawing, checkBoxState);
            }

            // The width is maxWidth rather than the control width, so while measuring it is the
            // proposed width; the height is always the control's Height.
            var clientRect = new Rectangle(0, 0, maxWidth, this.Height);
            HotkeyRenderMode hotkeyRenderMode = drawKeyboardCues ? HotkeyRenderMode.Show : HotkeyRenderMode.Hide;

            // The first lambda supplies a real context over clientRect when painting, or a null
            // context when only measuring; the second lambda lays out the text with it and returns
            // the size.
            return DrawingHelpers.DrawWithErrorHandling(
                () => enableDrawing ? DrawingContextUtil.BeginDraw(dc, clientRect, false) : DrawingContext.BeginDrawNull(),
                dc =>
                {
                    // For a disabled box in dark Aero, BackColor at half alpha is painted over the
                    // whole area after the glyph, which dims the glyph; the label is drawn
                    // afterwards and is not dimmed by it.
                    if (ThemeConfig.EffectiveTheme == PdnTheme.Aero && AeroColors.IsDark && checkBoxState.IsDisabled())
                    {
                        ColorRgba128Float dimColor = (ColorRgba128Float)((ColorBgra32)this.BackColor).Bgr;
                        // For example, an opaque alpha of 1.0 becomes 0.5.
                        dimColor.A *= 0.5f;
                        using ISolidColorBrush dimBrush = dc.CreateSolidColorBrush(dimColor);
                        dc.FillRectangle((RectFloat)clientRect, dimBrush);
                    }

                    // The gap is 3 DIPs converted to pixels, for example 6 pixels at a 200% scale.
                    int spacing = UIScaleFactor.Current.ConvertDipsToPixelsInt(3);
                    // The text gets whatever width remains; for example, a width of 200 with a
                    // glyph ending at 13 and a gap of 3 gives 184, and the result is clamped to 0
                    // when the control is narrower than the glyph plus the gap.
                    int textMaxWidth = Math.Max(0, clientRect.Width - checkBoxWidth - spacing);

                    // When only measuring, the height limit is raised to ushort.MaxValue so that
                    // wrapped text reports its full height instead of being limited by the current
                    // control height.
                    TextLayout textLayout = UIText.CreateLayout(
                        dc,
                        this.Text,
                        this.Font,
                        maxWidth: textMaxWidth,
                        maxHeight: enableDrawing ? clientRect.Height : ushort.MaxValue,
                        hotkeyRenderMode: hotkeyRenderMode);

                    textLayout.ParagraphAlignment = ParagraphAlignment.Near;
                    textLayout.TextAlignment = TextAlignment.Leading;
                    // Both alignments are set before Freeze and before the layout is realized for
                    // its metrics on the next line.
                    textLayout.Freeze();

                    TextMetrics metrics = dc.GetCachedOrCreateResource(textLayout).Metrics;

                    // X equals the glyph width plus the gap unless the text width was clamped to
                    // 0. Y centers the text vertically, rounding halves away from zero; for
                    // example, a client height of 20 with a text height of 15 gives 2.5, which
                    // becomes 3.
                    Rectangle textRect = new Rectangle(
                        clientRect.Width - textMaxWidth,
                        (int)Math.Round((this.ClientSize.Height - metrics.Height) / 2f, MidpointRounding.AwayFromZero),
                        (int)Math.Ceiling(metrics.WidthMax),
                        (int)Math.Ceiling(metrics.Height));

                    if (enableDrawing)
                    {
                        // Disabled text always uses GrayText, ignoring any assigned ForeColor.
                        Color enabledColor = this.Enabled ? this.ForeColor : SystemColors.GrayText;
                        this.textBrush.Color = enabledColor;
                        dc.DrawTextLayout(textRect.Left, textRect.Top, textLayout, this.textBrush, DrawTextOptions.EnableColorFont);
                    }

                    // The height is the text height rounded up and never negative.
                    Size size = new Size(textRect.Right, Math.Max((int)Math.Ceiling(metrics.Height), 0));

                    // The focus rectangle surrounds only the text, is skipped for rectangles
                    // smaller than 2x2, and is inset half a pixel on each side so that it stays
                    // inside textRect.
                    if (enableDrawing && drawFocusCues && (textRect.Width >= 2 && textRect.Height >= 2))
                    {
                        var textFocusRect = (RectFloat)textRect;
                        textFocusRect.Inflate(-0.5f, -0.5f);
                        dc.DrawFocusRectangle(textFocusRect);
                    }

                    return size;
                });
        }

        /// <summary>
        /// Maps each CheckBoxState to the matching visual-style element, centers the part
        /// vertically at its offset, draws it if asked and returns its right edge. An invalid state
        /// throws before the try block, so that exception is not turned into a classic fallback;
        /// InvalidOperationException from the renderer is.
        /// </summary>
        private int MeasureAndDrawStyledBox(IDeviceContext dc, bool enableDrawing, CheckBoxState checkBoxState)
        {
            VisualStyleElement style;

            switch (checkBoxState)
            {
                case CheckBoxState.CheckedDisabled:
                    style = VisualStyleElement.Button.CheckBox.CheckedDisabled;
                    break;

                case CheckBoxState.CheckedHot:
                    style = VisualStyleElement.Button.CheckBox.CheckedHot;
                    break;

                case CheckBoxState.CheckedNormal:
                    style = VisualStyleElement.Button.CheckBox.CheckedNormal;
                    break;

                case CheckBoxState.CheckedPressed:
                    style = VisualStyleElement.Button.CheckBox.CheckedPressed;
                    break;

                case CheckBoxState.UncheckedDisabled:
                    style = VisualStyleElement.Button.CheckBox.UncheckedDisabled;
                    break;

                case CheckBoxState.UncheckedHot:
                    style = VisualStyleElement.Button.CheckBox.UncheckedHot;
                    break;

                case CheckBoxState.UncheckedNormal:
                    style = VisualStyleElement.Button.CheckBox.UncheckedNormal;
                    break;

                case CheckBoxState.UncheckedPressed:
                    style = VisualStyleElement.Button.CheckBox.UncheckedPressed;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(checkBoxState, nameof(checkBoxState));
            }

            try
            {
                VisualStyleRenderer renderer = VisualStyleRendererUtil.GetRenderer(style);

                Size partSize = renderer.GetPartSize(dc, ThemeSizeType.Draw);
                Point offsetPt = renderer.GetPoint(PointProperty.Offset);

                // For example, a Height of 20 with a 13-pixel part gives y = offset + 3, because
                // integer division drops the half.
                Rectangle bounds = new Rectangle(
                    offsetPt.X,
                    offsetPt.Y + ((Height - partSize.Height) / 2),
                    partSize.Width,
                    partSize.Height);

                if (enableDrawing)
                {
                    renderer.DrawBackground(dc, bounds);
                }

                return bounds.Right;
            }
            catch (InvalidOperationException)
            {
                return this.MeasureAndDrawClassicBox(dc, enableDrawing, checkBoxState);
            }
        }

        /// <summary>
        /// Uses a fixed 13x13 DIP glyph at x = 0, so the returned right edge equals the scaled
        /// glyph width. The state is examined only when drawing, so measuring never throws for an
        /// unknown state.
        /// </summary>
        private int MeasureAndDrawClassicBox(IDeviceContext dc, bool enableDrawing, CheckBoxState checkBoxState)
        {
            // Ignoring GetPreferredSize, It looks like the standard checkbox size is 13x13 @ 96 DPI
            Size checkBoxSize = UIScaleFactor.Current
                .ConvertDipsToPixelsInt(new Size(13, 13));

            // An odd gap rounds up; for example, a height of 20 gives (20 - 13 + 1) / 2 = 4.
            Point location = new Point(0, (this.ClientRectangle.Height - checkBoxSize.Height + 1) / 2);
            var bounds = new Rectangle(location, checkBoxSize);

            if (enableDrawing)
            {
                ButtonState buttonState;

                switch (checkBoxState)
                {
                    case CheckBoxState.CheckedDisabled:
                        buttonState = ButtonState.Checked | ButtonState.Inactive;
                        break;

                    case CheckBoxState.CheckedHot:
                    // ButtonState has no hot flag, so the hot states draw the same as the normal
                    // states.
                    case CheckBoxState.CheckedNormal:
                        buttonState = ButtonState.Checked;
                        break;

                    case CheckBoxState.CheckedPressed:
                        buttonState = ButtonState.Checked | ButtonState.Pushed;
                        break;

                    case CheckBoxState.UncheckedDisabled:
                        buttonState = ButtonState.Inactive;
                        break;

                    case CheckBoxState.UncheckedHot:
                    case CheckBoxState.UncheckedNormal:
                        buttonState = ButtonState.Normal;
                        break;

                    case CheckBoxState.UncheckedPressed:
                        buttonState = ButtonState.Pushed;
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(checkBoxState, nameof(checkBoxState));
                }

                using HdcScope hdc = dc.UseHdc();
                using Graphics g = Graphics.FromHdc(hdc);
                // The device context's HDC is wrapped in a GDI+ Graphics for ControlPaint, and
                // both are released at the end of the block.
                ControlPaint.DrawCheckBox(g, bounds, buttonState);
            }

            return bounds.Right;
        }
    }
}
