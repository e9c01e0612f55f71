/*
 * Draws a WinForms label's text through a Direct2D/DirectWrite drawing context instead of GDI.
 * Sizing and painting share MeasureAndDrawText. GetPreferredSize calls it with drawing off on a
 * null drawing context to read text metrics. OnPaint calls it with drawing on, rendering into an
 * offscreen bitmap that is then copied to the screen. CreateConfiguredTextLayout maps TextAlign
 * onto the layout's paragraph and text alignment, then calls the OnConfigureTextLayout hook, so
 * subclass formatting applies equally to measuring and painting.
 */
using PaintDotNet.UI.Media;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.UI;
using PaintDotNet.ObjectModel;
using PaintDotNet.VisualStyling;
using PaintDotNet.Drawing;
using PaintDotNet.Rendering;

#nullable enable

namespace PaintDotNet.Controls
{
    internal class PdnLabel
        : Label
    {
        /// <summary>
        /// Until the setter runs once, each read takes the color from the effective theme, so a
        /// theme change shows without reassigning. After any assignment the stored base value is
        /// used, since isForeColorSet is never cleared.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                if (isForeColorSet)
                {
                    return base.ForeColor;
                }
                else
                {
                    return ThemeConfig.EffectiveTheme switch
                    {
                        PdnTheme.Arctic => AeroColors.FormTextColor,
                        _ => SystemColors.WindowText
                    };
                }
            }

            set
            {
                isForeColorSet = true;
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// The padding is subtracted from the layout area when measuring and added back to the
        /// measured size, and Padding.Left/Top offset where text is drawn.
        /// </summary>
        protected override Padding DefaultPadding
        {
            get
            {
                return new Padding(2, 0, 0, 0);
            }
        }

        /// <summary>
        /// Offscreen target for OnPaint. It only grows: it is reallocated when the client area
        /// becomes wider or taller than it, and it is freed in Dispose.
        /// </summary>
        private Bitmap paintBuffer;

        /// <summary>
        /// Reused for every draw; its color is set just before the text is drawn.
        /// </summary>
        private SolidColorBrush textBrush = new();
        private bool isForeColorSet;

        /// <summary>
        /// A BackColor with alpha below 255 is allowed, and the control is not opaque, so
        /// translucent pixels blend over what lies behind.
        /// </summary>
        public PdnLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref paintBuffer, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// A proposed width or height of zero or less means unconstrained and becomes 65535.
        /// Padding is removed before measuring, clamped at zero, and added back afterwards. With
        /// the default padding, a proposed 100x0 gives a 98x65535 constraint, and text measuring
        /// 40x15 yields 42x15.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            int w = proposedSize.Width <= 0 ? UInt16.MaxValue : proposedSize.Width;
            int h = proposedSize.Height <= 0 ? UInt16.MaxValue : proposedSize.Height;
            SizeInt32 proposedSize2 = new(w, h);
            Padding padding = Padding;
            SizeInt32 constraintSize = new(Math.Max(0, proposedSize2.Width - padding.Horizontal), Math.Max(0, proposedSize2.Height - padding.Vertical));
            // A null drawing context produces no pixels; only the layout metrics are used here.
            SizeInt32 textSize = DrawingHelpers.DrawWithErrorHandling(DrawingContext.BeginDrawNull, dc =>
            {
                return MeasureAndDrawText(dc, false, constraintSize);
            });

            textSize = new SizeInt32(textSize.Width + padding.Horizontal, textSize.Height + padding.Vertical);
            return textSize;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            SizeInt32 clientSize = ClientSize;
            Padding padding = Padding;
            SizeInt32 layoutSize = new(clientSize.Width - padding.Horizontal, clientSize.Height - padding.Vertical);
            // A translucent BackColor needs a premultiplied alpha buffer so cleared pixels stay
            // transparent. An opaque one uses a 32-bit format without alpha.
            PixelFormat pixelFormat = (BackColor.A < 255) ? PixelFormat.Format32bppPArgb : PixelFormat.Format32bppRgb;

            // A larger buffer left from an earlier size is reused; only the client-size region is
            // locked and copied.
            if (paintBuffer is null || paintBuffer.Width < clientSize.Width || paintBuffer.Height < clientSize.Height)
            {
                DisposableUtil.Free(ref paintBuffer);
                paintBuffer = new(clientSize.Width, clientSize.Height, pixelFormat);
            }

            // The locked pixels serve as the Direct2D render target. The finally block unlocks
            // them even if drawing throws, and the bitmap must be unlocked before GDI+ draws it
            // below.
            BitmapData paintBufferData = paintBuffer.LockBits(new RectInt32(Point2Int32.Zero, clientSize), ImageLockMode.ReadWrite, paintBuffer.PixelFormat);

            try
            {
                using Direct2DFactoryPoolTicket d2dFactoryTicket = Direct2DFactory.Use();

                DrawingContextUtil.Draw(
                    d2dFactoryTicket.Ref,
                    paintBufferData,
                    pixelFormat.GetImagingPixelFormat(),
                    dc =>
                    {
                        MeasureAndDrawText(dc, true, layoutSize);
                    });
            }
            finally
            {
                paintBuffer.UnlockBits(paintBufferData);
            }

            // Alpha buffers are blended over the existing background, while opaque ones overwrite
            // it. Only the clip rectangle is copied, at the same coordinates in buffer and
            // control.
            using (e.Graphics.UseCompositingMode(pixelFormat.HasAlpha() ? CompositingMode.SourceOver : CompositingMode.SourceCopy))
            {
                e.Graphics.DrawImage(paintBuffer, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Measuring and painting share this method so both use the same layout, including hook
        /// formatting. The returned size is the layout's widest line and its height, each rounded
        /// up to whole pixels, and excludes padding.
        /// </summary>
        private SizeInt32 MeasureAndDrawText(IDrawingContext dc, bool enableDrawing, SizeInt32 layoutSize)
        {
            if (enableDrawing)
            {
                // With transparent back colors supported and a translucent BackColor, the buffer
                // is cleared to fully transparent rather than to the color itself.
                if (this.GetStyle(ControlStyles.SupportsTransparentBackColor))
                {
                    if (this.BackColor.A < 255)
                    {
                        dc.Clear();
                    }
                    else
                    {
                        dc.Clear(this.BackColor);
                    }
                }
                else
                {
                    dc.Clear(this.BackColor);
                }
            }

            TextLayout textLayout = CreateConfiguredTextLayout(dc, layoutSize);

            if (enableDrawing)
            {
                // A disabled label draws in the system gray text color, whatever ForeColor is.
                Color foreColor = (Enabled) ? ForeColor : SystemColors.GrayText;
                
                textBrush.Color = foreColor;
                
                // Text is offset by the top-left padding because the layout size already excludes
                // it.
                dc.DrawTextLayout(base.Padding.Left, base.Padding.Top, textLayout, textBrush, DrawTextOptions.EnableColorFont);
            }

            // Metrics come from this context's device-level layout resource, created or taken from
            // its cache.
            TextMetrics measurement = dc.GetCachedOrCreateResource<ITextLayout>(textLayout).Metrics;
            return new(
                (Int32)Math.Ceiling(measurement.WidthMax),
                (Int32)Math.Ceiling(measurement.Height));
        }

        /// <summary>
        /// Negative sizes, which occur when padding exceeds the client area, are clamped to zero.
        /// The nine ContentAlignment values split into a vertical part (Near, Center, Far) and a
        /// horizontal part (Leading, Center, Trailing); BottomCenter, for example, gives Far and
        /// Center. The hook runs last, so subclass formatting sees the final alignment.
        /// </summary>
        protected TextLayout CreateConfiguredTextLayout(IDrawingContext dc, SizeInt32 layoutSize)
        {
            float layoutWidth = Math.Max(0, layoutSize.Width);
            float layoutHeight = Math.Max(0, layoutSize.Height);

            TextLayout textLayout = UIText.CreateLayout(
                dc,
                Text,
                Font,
                null,
                HotkeyRenderMode.Ignore,
                layoutWidth,
                layoutHeight);

            switch (TextAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    textLayout.ParagraphAlignment = ParagraphAlignment.Near;
                    break;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    textLayout.ParagraphAlignment = ParagraphAlignment.Center;
                    break;

                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    textLayout.ParagraphAlignment = ParagraphAlignment.Far;
                    break;
            }

            switch (TextAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    textLayout.TextAlignment = PaintDotNet.DirectWrite.TextAlignment.Leading;
                    break;

                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    textLayout.TextAlignment = PaintDotNet.DirectWrite.TextAlignment.Center;
                    break;

                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    textLayout.TextAlignment = PaintDotNet.DirectWrite.TextAlignment.Trailing;
                    break;
            }

            OnConfigureTextLayout(dc, textLayout, layoutSize);

            return textLayout;
        }

        /// <summary>
        /// Runs at the end of every layout build, for measuring and for painting. An override must
        /// configure the layout the same way each time so that measured and painted text agree.
        /// </summary>
        protected virtual void OnConfigureTextLayout(IDrawingContext dc, TextLayout textLayout, SizeInt32 layoutSize)
        {
        }

        /// <summary>
        /// DoubleClick still fires, because it is raised here explicitly. Every other message goes
        /// to base processing.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_LBUTTONDBLCLK = 0x0203;

            if (m.Msg == WM_LBUTTONDBLCLK)
            {
                // Don't do default processing, which passes it on to default window min/max, restore, etc.
                m.Result = IntPtr.Zero;
                OnDoubleClick(EventArgs.Empty);
            } 
            else
            {
                base.WndProc(ref m);
            }
        }
    }
}
