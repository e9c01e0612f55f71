/*
 * A heading label that draws its text at the left padding and, optionally, a separator line across
 * the remaining width. MeasureAndDraw does both the measuring and the rendering. Each call stores
 * the text height in preferredTextHeight. Text and font changes clear that stored height.
 * GetPreferredSize asks for the height and adds the vertical padding. It reports zero height for
 * empty text unless DisplayIfTextEmpty is set.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using PaintDotNet.UI.Media.ExtensionMethods;
using PaintDotNet.VisualStyling;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal sealed class HeadingLabel
        : InternalDirect2DControlSW
    {
        /// <summary>
        /// When false, empty text makes GetPreferredSize report a height of zero.
        /// </summary>
        private bool displayIfTextEmpty;
        /// <summary>
        /// Cached ceiling of the laid-out text height in pixels; null means it must be re-measured
        /// by MeasureAndDraw.
        /// </summary>
        private int? preferredTextHeight = null;
        /// <summary>
        /// Horizontal gap between the end of the text and the start of the separator line: 6 DIPs
        /// converted to pixels once, in the constructor.
        /// </summary>
        private readonly int textToLineHorizontalSpacing;

        [DefaultValue(false)]
        public bool DisplayIfTextEmpty
        {
            get => this.displayIfTextEmpty;

            set
            {
                if (value != this.displayIfTextEmpty)
                {
                    this.displayIfTextEmpty = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// 2 on the left, 8 on the right, nothing above or below.
        /// </summary>
        protected override Padding DefaultPadding => new Padding(2, 0, 8, 0);

        /// <summary>
        /// Alias for Padding.Right; the setter builds a new Padding with the other three sides
        /// unchanged, and only when the value differs.
        /// </summary>
        public int RightMargin
        {
            get => Padding.Right;

            set
            {
                Padding p = Padding;
                if (p.Right != value)
                {
                    Padding = new Padding(p.Left, p.Top, value, p.Bottom);
                }
            }
        }

        public bool ShowLine
        {
            get => showLine;

            set
            {
                if (value != showLine)
                {
                    showLine = value;
                    Invalidate();
                }
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // New text can change the layout height, so the cache is dropped and the next
            // GetPreferredSize measures again.
            this.preferredTextHeight = null;
            TabStop = false;
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // The font drives the layout height, so the cached value is cleared here as well.
            this.preferredTextHeight = null;
            base.OnFontChanged(e);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            if (this.Text.IsNullOrEmpty() && !this.displayIfTextEmpty)
            {
                return new Size(proposedSize.Width, 0);
            }

            var preferredTextHeight = GetPreferredTextHeight();
            // For example, a text height of 15 pixels with Padding.Vertical 0 gives 15.
            var desiredHeight = preferredTextHeight + UIScaleFactor.Current.ConvertDipsToPixelsInt(Padding.Vertical);
            return new Size(proposedSize.Width, desiredHeight);
        }

        private SolidColorBrush textBrush = new SolidColorBrush();
        private bool showLine = true;

        public HeadingLabel()
        {
            this.TabStop = false;
            this.textToLineHorizontalSpacing = UIScaleFactor.Current.ConvertDipsToPixelsInt(6);
        }

        private int GetPreferredTextHeight()
        {
            if (!this.preferredTextHeight.HasValue)
            {
                // With no cached height, MeasureAndDraw runs against a null drawing context with
                // drawing disabled, only to fill preferredTextHeight.
                DrawingContext.DrawNull(dc =>
                {
                    this.MeasureAndDraw(dc, false);
                });
            }

            return this.preferredTextHeight.Value;
        }

        protected override void OnRender(IDrawingContext dc, RectFloat clipRect)
        {
            // Rendering also refreshes the cached height as a side effect.
            MeasureAndDraw(dc, true);
            base.OnRender(dc, clipRect);
        }

        [MemberNotNull(nameof(preferredTextHeight))]
        private void MeasureAndDraw(IDrawingContext dc, bool enableDraw)
        {
            var textLayout = UIText.CreateLayout(dc, this.Text, this.Font);

            var textLayoutMetrics = dc.GetCachedOrCreateResource(textLayout).Metrics;
            // Stored before the font-fitting step below; for example, a height of 14.2 becomes 15.
            this.preferredTextHeight = (int)Math.Ceiling(textLayoutMetrics.Height);

            if (enableDraw)
            {
                dc.Clear(this.BackColor);

                if (!this.Text.IsNullOrEmpty())
                {
                    var clientRectangle = ClientRectangle;
                    var textMaxWidth = clientRectangle.Width - this.Padding.Horizontal;
                    // The available width is the client width minus the left and right padding;
                    // the height is unbounded.
                    UIText.AdjustFontSizeToFitLayoutSize(dc, textLayout, textMaxWidth, double.MaxValue);

                    // Enabled text uses the form text color in the light theme and the system
                    // window text color otherwise. Disabled text uses gray.
                    this.textBrush.Color = this.Enabled
                        ? (ThemeConfig.EffectiveTheme == PdnTheme.Light
                            ? AeroColors.FormTextColor
                            : SystemColors.WindowText)
                        : SystemColors.GrayText;

                    // Drawn at the top edge, offset by the left padding, and clipped.
                    dc.DrawTextLayout(
                        new Point2Double(this.Padding.Left, 0),
                        textLayout,
                        this.textBrush,
                        DrawTextOptions.Clip);

                    if (this.showLine)
                    {
                        // Starts after the text plus the spacing. For example, left padding 2,
                        // text width 80.4 and spacing 6 give (int)88.4 = 88.
                        var lineTop = (int)(this.Padding.Left + textLayoutMetrics.Width + this.textToLineHorizontalSpacing);
                        var lineRight = clientRectangle.Right - this.Padding.Right;
                        var lineWidth = lineRight - lineTop;
                        // Skipped when the text leaves no room before the right padding.
                        if (lineWidth > 0)
                        {
                            RectInt32 lineRect = new(lineTop, 0, lineWidth, clientRectangle.Height);
                            SeparatorLine.DrawSeparatorLine(dc, lineRect);
                        }
                    }
                }
            }
        }
    }
}
