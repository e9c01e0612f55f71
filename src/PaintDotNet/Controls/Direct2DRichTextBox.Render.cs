using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System.Drawing;
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;
using SystemColors = System.Drawing.SystemColors;

namespace PaintDotNet.Controls;

partial class Direct2DRichTextBox
{
    /// <summary>
    /// Draws the back color, the selection's background, the text (with the link and selection
    /// drawing effects) scrolled by the scroll offsets and clipped to the text area, the corner
    /// between the two scroll bars, and the 1-pixel border around the whole control.
    /// </summary>
    private void OnRenderImpl(IDrawingContext dc, RectFloat clipRectF)
    {
        Size clientSize = ClientSize;
        RectDouble clientRect = new RectDouble(0, 0, clientSize.Width, clientSize.Height);

        this.backBrush.Color = (ColorRgba128Float)BackColor;
        dc.FillRectangle(clientRect, this.backBrush);

        Rectangle textArea = GetTextAreaBounds();
        if (textArea.Width > 0 && textArea.Height > 0)
        {
            using ITextLayout? dwTextLayout = GetTextLayout(GetLayoutWidth(textArea));

            if (dwTextLayout is not null)
            {
                // The layout is in unscrolled content coordinates with its origin at the text
                // area's top-left, as HitTest takes it.
                Point2Float origin = new Point2Float(textArea.X - scrollOffsetX, textArea.Y - scrollOffsetY);

                dc.PushAxisAlignedClip(new RectFloat(textArea.X, textArea.Y, textArea.Width, textArea.Height), AntialiasMode.Aliased);
                try
                {
                    if (IsSelectionVisible)
                    {
                        this.selectionBackBrush.Color = (ColorRgba128Float)SystemColors.Highlight;
                        foreach (HitTestMetrics metrics in dwTextLayout.HitTestTextRange(new TextRange(SelectionStart, SelectionLength), origin))
                        {
                            dc.FillRectangle(
                                new RectDouble(metrics.Left, metrics.Top, metrics.Width, metrics.Height),
                                this.selectionBackBrush);
                        }
                    }

                    ApplyDrawingEffects(dc, dwTextLayout);

                    this.textBrush.Color = (ColorRgba128Float)(Enabled ? ForeColor : SystemColors.GrayText);
                    IDeviceBrush textBrushResource = dc.GetCachedOrCreateResource<IDeviceBrush>(this.textBrush);
                    dc.DrawTextLayout(origin, dwTextLayout, textBrushResource);
                }
                finally
                {
                    dc.PopAxisAlignedClip();
                }
            }
        }

        if (isVScrollBarVisible && isHScrollBarVisible)
        {
            this.cornerBrush.Color = (ColorRgba128Float)CornerColor;
            dc.FillRectangle(
                new RectDouble(vScrollBar.Left, hScrollBar.Top, vScrollBar.Width, hScrollBar.Height),
                this.cornerBrush);
        }

        // The stroke is centered on its path, so the rectangle is inset by half the thickness to
        // keep the border inside the client area.
        this.borderBrush.Color = (ColorRgba128Float)BorderColor;
        double inset = borderThickness / 2.0;
        dc.DrawRectangle(
            RectDouble.Inflate(clientRect, -inset, -inset),
            this.borderBrush,
            borderThickness);
    }
}
