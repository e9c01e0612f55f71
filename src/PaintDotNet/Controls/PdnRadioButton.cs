/*
 * A radio button control that does its own measuring and painting. It draws the round glyph with
 * the Windows visual style when styling is enabled, falling back to a classic glyph drawn with
 * ControlPaint, and draws the label to its right with DirectWrite. Layout and painting share one
 * routine, MeasureAndDraw. GetPreferredSize calls it with drawing off and a null drawing context,
 * and OnPaintRadioButton calls it with drawing on, so the size a button asks for matches what it
 * paints. OnLayout applies that preferred size when AutoSize is on.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using PaintDotNet.VisualStyling;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using IDeviceContext = System.Drawing.IDeviceContext;
using SystemColors = System.Drawing.SystemColors;

namespace PaintDotNet.Controls
{
    using TextAlignment = PaintDotNet.DirectWrite.TextAlignment;
    internal sealed class PdnRadioButton
        : PdnRadioButtonBase
    {
        /// <summary>
        /// Until a color is assigned, the getter works out a default from the current theme on
        /// every read, so an unset button follows theme switches. Assigning any color pins it to
        /// the base value from then on.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                if (!this.isForeColorSet)
                {
                    if (ThemeConfig.EffectiveTheme != PdnTheme.Dark)
                    {
                        return SystemColors.WindowText;
                    }
                    else
                    {
                        return AeroColors.FormTextColor;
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

        private bool isForeColorSet;

        /// <summary>
        /// One brush is reused for every paint; only its Color is updated before the text is drawn.
        /// </summary>
        private UI.Media.SolidColorBrush textBrush = new();

        public PdnRadioButton()
        {
            this.Name = nameof(PdnRadioButton);
        }

        /// <summary>
        /// Measures without painting, using a Graphics created for this control as the device
        /// context. The proposed size is clamped to short.MaxValue per axis, so an unbounded
        /// request such as int.MaxValue becomes 32767. The padding is then added around the
        /// measured glyph and label.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            var checkSize = new Size(Math.Min(short.MaxValue, proposedSize.Width), Math.Min(short.MaxValue, proposedSize.Height));

            using (Graphics dotNetGraphics = this.CreateGraphics())
            {
                Size checkAndLabelSize = this.MeasureAndDraw(dotNetGraphics, checkSize.Width, false, RadioButtonState.UncheckedNormal, false, false);

                return new Size(
                    checkAndLabelSize.Width + this.Padding.Horizontal,
                    checkAndLabelSize.Height + this.Padding.Vertical);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // GrowAndShrink takes the preferred size outright. GrowOnly keeps the larger value on
            // each axis: an old size of 100x20 and a preferred size of 80x24 give 100x24. Any
            // other mode leaves the size alone.
            if (this.AutoSize)
            {
                Size oldSize = this.ClientSize;
                Size newSize = this.GetPreferredSize(oldSize);

                switch (this.GetAutoSizeMode())
                {
                    case AutoSizeMode.GrowAndShrink:
                        this.ClientSize = newSize;
                        break;

                    case AutoSizeMode.GrowOnly:
                        this.ClientSize = new Size(Math.Max(oldSize.Width, newSize.Width), Math.Max(oldSize.Height, newSize.Height));
                        break;

                    default:
                        break;
                }
            }

            base.OnLayout(levent);
        }

        protected override void OnPaintRadioButton(IDeviceContext dc, RadioButtonState checkBoxState, bool drawFocusCues, bool drawKeyboardCues)
        {
            // The wrap width is the full client width, so the label gets whatever the glyph and
            // the gap leave over.
            this.MeasureAndDraw(dc, this.ClientSize.Width, true, checkBoxState, drawFocusCues, drawKeyboardCues);
        }

        private Size MeasureAndDraw(
            IDeviceContext dc,
            int maxWidth,
            bool enableDrawing,
            RadioButtonState radioButtonState,
            bool drawFocusCues,
            bool drawKeyboardCues)
        {
            // The whole client area is filled with BackColor over GDI before anything else is
            // drawn, so each paint starts from a blank background.
            if (enableDrawing)
            {
                using var hdcScope = dc.UseHdc();
                Gdi.GdiPaint.ClearRect(
                    hdcScope,
                    this.ClientRectangle,
                    ((ColorBgra32)this.BackColor).Bgr);
            }

            Size radioButtonSize;
            // If the themed path throws InvalidOperationException, the classic glyph is used
            // instead, so a theme failure still yields a size and a visible button.
            if (UseVisualStyling)
            {
                try
                {
                    radioButtonSize = this.MeasureAndDrawStyledButton(
                        dc,
                        enableDrawing,
                        radioButtonState);
                }
                catch (InvalidOperationException)
                {
                    radioButtonSize = this.MeasureAndDrawClassicButton(
                        dc,
                        enableDrawing,
                        radioButtonState);
                }
            }
            else
            {
                radioButtonSize = this.MeasureAndDrawClassicButton(
                    dc,
                    enableDrawing,
                    radioButtonState);
            }

            // The rectangle uses maxWidth rather than ClientSize.Width, so when measuring it
            // reflects the proposed width.
            Rectangle clientRect = new(0, 0, maxWidth, this.Height);
            HotkeyRenderMode hotkeyRenderMode
                = drawKeyboardCues ? HotkeyRenderMode.Show : HotkeyRenderMode.Hide;

            // When measuring, BeginDrawNull supplies a context that can build text layouts without
            // a render target. Inside the second lambda, dc is that drawing context, not the GDI
            // device context.
            return DrawingHelpers.DrawWithErrorHandling<IDrawingContext, Size>(
                () =>
                {
                    return enableDrawing
                        ? DrawingContextUtil.BeginDraw(dc, clientRect, enableCleartype: false)
                        : Direct2D1.DrawingContext.BeginDrawNull();
                },
                (dc) =>
                {
                    UIScaleFactor uiScale = UIScaleFactor.Current;

                    // The label starts 3 DIPs past the glyph. For example, at 100% scale with a
                    // width of 200 and a 13-pixel glyph, textMaxWidth is 200 - 13 - 3 = 184 and
                    // the text x is 200 - 184 = 16. If the glyph and gap do not fit, the width
                    // clamps to 0.
                    int textOffsetX = uiScale.ConvertDipsToPixelsInt(3);
                    int textMaxWidth = Math.Max(0, clientRect.Width - radioButtonSize.Width - textOffsetX);
                    TextLayout textLayout = UIText.CreateLayout(
                        dc,
                        this.Text,
                        this.Font,
                        maxWidth: textMaxWidth,
                        maxHeight: enableDrawing ? clientRect.Height : 65535,
                        hotkeyRenderMode: hotkeyRenderMode);

                    textLayout.ParagraphAlignment = ParagraphAlignment.Near;
                    textLayout.TextAlignment = TextAlignment.Leading;
                    ITextLayout pdnTextLayout = dc.GetCachedOrCreateResource(textLayout);

                    Rectangle textBounds = new(
                        x: clientRect.Width - textMaxWidth,
                        y: (int)Math.Round((this.ClientSize.Height - pdnTextLayout.Metrics.Height) / 2.0f, MidpointRounding.AwayFromZero),
                        width: (int)Math.Ceiling((double)pdnTextLayout.Metrics.WidthMax),
                        height: (int)Math.Ceiling(pdnTextLayout.Metrics.Height));

                    if (enableDrawing)
                    {
                        // A disabled button always uses GrayText, whatever ForeColor is set to.
                        Color textColor = this.Enabled ? this.ForeColor : SystemColors.GrayText;
                        this.textBrush.Color = textColor;
                        dc.DrawTextLayout(
                            textBounds.Left,
                            textBounds.Top,
                            textLayout,
                            this.textBrush,
                            DrawTextOptions.EnableColorFont);
                    }

                    // The preferred width runs to the right edge of the laid-out text, so it
                    // includes the glyph and the gap. The height is the taller of the text and the
                    // glyph, never below 0.
                    var preferredSize = new Size(
                        width: textBounds.Right,
                        height: MathUtil.Max((int)Math.Ceiling(pdnTextLayout.Metrics.Height), radioButtonSize.Height, 0));

                    // The focus rectangle wraps the text, not the glyph. It is skipped when the
                    // text is under 2 pixels on either axis, and it is pulled in by half a pixel
                    // on each side so the outline stays inside the text bounds.
                    if (enableDrawing && drawFocusCues && textBounds.Width >= 2 && textBounds.Height >= 2)
                    {
                        var focusCuesRectF = (RectFloat)textBounds;
                        focusCuesRectF.Inflate(-0.5f, -0.5f);
                        dc.DrawFocusRectangle(focusCuesRectF);
                    }

                    return preferredSize;
                });
        }

        /// <summary>
        /// Each RadioButtonState maps one-to-one to the themed radio button part. An unknown value
        /// throws InvalidEnumArgumentException, which is not the InvalidOperationException the
        /// caller falls back on.
        /// </summary>
        private Size MeasureAndDrawStyledButton(
            IDeviceContext dc,
            bool enableDrawing,
            RadioButtonState radioButtonState)
        {
            VisualStyleElement buttonElement;
            switch (radioButtonState)
            {
                case RadioButtonState.CheckedDisabled:
                    buttonElement = VisualStyleElement.Button.RadioButton.CheckedDisabled;
                    break;

                case RadioButtonState.CheckedHot:
                    buttonElement = VisualStyleElement.Button.RadioButton.CheckedHot;
                    break;

                case RadioButtonState.CheckedNormal:
                    buttonElement = VisualStyleElement.Button.RadioButton.CheckedNormal;
                    break;

                case RadioButtonState.CheckedPressed:
                    buttonElement = VisualStyleElement.Button.RadioButton.CheckedPressed;
                    break;

                case RadioButtonState.UncheckedDisabled:
                    buttonElement = VisualStyleElement.Button.RadioButton.UncheckedDisabled;
                    break;

                case RadioButtonState.UncheckedHot:
                    buttonElement = VisualStyleElement.Button.RadioButton.UncheckedHot;
                    break;

                case RadioButtonState.UncheckedNormal:
                    buttonElement = VisualStyleElement.Button.RadioButton.UncheckedNormal;
                    break;

                case RadioButtonState.UncheckedPressed:
                    buttonElement = VisualStyleElement.Button.RadioButton.UncheckedPressed;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(radioButtonState, nameof(radioButtonState));
            }

            VisualStyleRenderer vsr = VisualStyleRendererUtil.GetRenderer(buttonElement);
            // The glyph size is the theme's draw size at this device context, and it is returned
            // whether or not drawing is on.
            Size buttonSize = vsr.GetPartSize(dc, ThemeSizeType.Draw);

            Point buttonTopLeft = vsr.GetPoint(PointProperty.Offset);

            if (enableDrawing)
            {
                // The glyph is centered vertically using integer division. With a Height of 20 and
                // a 13-pixel glyph, the top is the theme offset's Y plus 3.
                Rectangle gdiButtonRect = new Rectangle(
                    buttonTopLeft.X,
                    buttonTopLeft.Y + ((this.Height - buttonSize.Height) / 2),
                    buttonSize.Width,
                    buttonSize.Height);

                vsr.DrawBackground(dc, gdiButtonRect);
            }

            return buttonSize;
        }

        private Size MeasureAndDrawClassicButton(
            IDeviceContext dc,
            bool enableDrawing,
            RadioButtonState radioButtonState)
        {
            // The classic glyph is 13x13 DIPs scaled to pixels. Adding 1 before halving rounds the
            // centering down by one pixel less than the themed path: a height of 20 gives (20 - 13
            // + 1) / 2 = 4.
            Size radioButtonSize = UIScaleFactor.Current.ConvertDipsToPixelsInt(new Size(13, 13));
            Point radioButtonOffset = new(0, (this.ClientRectangle.Height - radioButtonSize.Height + 1) / 2);

            Rectangle buttonRect = new Rectangle(radioButtonOffset, radioButtonSize);

            if (enableDrawing)
            {
                ButtonState buttonState;
                // ButtonState has no hot flag, so hot states draw the same as normal ones. Pressed
                // and disabled map to Pushed and Inactive.
                switch (radioButtonState)
                {
                    case RadioButtonState.CheckedDisabled:
                        buttonState = ButtonState.Checked | ButtonState.Inactive;
                        break;

                    case RadioButtonState.CheckedHot:
                    case RadioButtonState.CheckedNormal:
                        buttonState = ButtonState.Checked;
                        break;

                    case RadioButtonState.CheckedPressed:
                        buttonState = ButtonState.Checked | ButtonState.Pushed;
                        break;

                    case RadioButtonState.UncheckedDisabled:
                        buttonState = ButtonState.Inactive;
                        break;

                    case RadioButtonState.UncheckedHot:
                    case RadioButtonState.UncheckedNormal:
                        buttonState = ButtonState.Normal;
                        break;

                    case RadioButtonState.UncheckedPressed:
                        buttonState = ButtonState.Pushed;
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(radioButtonState, nameof(radioButtonState));
                }

                using var hdcScope = dc.UseHdc();
                // ControlPaint needs a Graphics object, so one is created over the device
                // context's HDC for the duration of the draw.
                using (Graphics g = Graphics.FromHdc(hdcScope))
                {
                    ControlPaint.DrawRadioButton(g, buttonRect, buttonState);
                }
            }

            return buttonRect.Size;
        }
    }
}
