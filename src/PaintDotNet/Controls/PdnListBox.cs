/*
 * A ListBox that paints every row itself: OnPaint fills the background, works out each visible
 * item's selected state from the selection mode and calls OnDrawItem. OnDrawItem uses a Direct2D
 * drawing context to clear the row, render a highlight and raise DrawItemContent, then calls the
 * overridable OnDrawItemContent inside the row's margins and may draw a focus rectangle. Mouse
 * enter, move and leave track the item under the pointer, so the highlight can show hover. Colors
 * follow the effective theme unless set explicitly, and a dark-theme handler gets handle-creation
 * and theme-change notifications.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Drawing;
using PaintDotNet.DirectWrite;
using PaintDotNet.IndirectUI;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.UI.Media;
using PaintDotNet.VisualStyling;
using System;
using System.Drawing;
using System.Windows.Forms;
using TerraFX.Interop.Windows;
using static PaintDotNet.VisualStyling.ThemeConfig;

namespace PaintDotNet.Controls
{
    internal class PdnListBox
        : ListBox
        , IUxDarkThemeHandlerHost
        , IOnThemeConfigChanged
    {
        /// <summary>
        /// Created with this control as its host; it reads IsHandleCreated through the explicit
        /// interface member at the end of the class.
        /// </summary>
        private readonly UxDarkThemeHandler darkThemeHandler;

        /// <summary>
        /// While these flags are false, the color getters return a theme-derived color instead of
        /// the base value; the setters set them and the Reset methods clear them.
        /// </summary>
        private bool isForeColorSet = false;
        private bool isBackColorSet = false;

        /// <summary>
        /// Index of the item under the mouse, or -1 when there is none; OnDrawItemHighlight
        /// compares each row's index with it to pick the MouseOver state.
        /// </summary>
        private int hotTrackIndex = -1;

        /// <summary>
        /// The margins, in pixels, inset each row's content bounds; they are computed once here
        /// from the current UI scale.
        /// </summary>
        private int topMargin;
        private int bottomMargin;
        private int leftMargin;
        private int rightMargin;

        /// <summary>
        /// One renderer serves all rows: its HighlightState is set for each row just before it
        /// renders, and its EmbeddedTextBrush is handed to content drawing so the text matches the
        /// highlight.
        /// </summary>
        private SelectionHighlightRenderer selectionHighlightRenderer = new(DeviceColorSpace.Ignore);

        public PdnListBox()
        {
            this.darkThemeHandler = new(this);

            this.DoubleBuffered = true;

            // UserPaint together with AllPaintingInWmPaint routes painting through OnPaint, which
            // draws every row; ResizeRedraw repaints the whole control on resize.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // OwnerDrawFixed gives every row the same ItemHeight, set below.
            this.DrawMode = DrawMode.OwnerDrawFixed;

            this.topMargin = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);
            this.bottomMargin = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);
            this.leftMargin = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);
            this.rightMargin = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);

            // The height is 13 DIPs of text plus both vertical margins, e.g. at a scale where one
            // DIP is one pixel, 13 + 4 + 4 = 21 pixels.
            this.ItemHeight = UIScaleFactor.Current.ConvertDipsToPixelsInt(13) + this.topMargin + this.bottomMargin;
        }

        protected override void Dispose(bool disposing)
        {
            // The renderer is released before the base control disposes.
            DisposableUtil.Free(ref this.selectionHighlightRenderer, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Without an explicit value, the Dark theme gives AeroColors.FormTextColor and every other
        /// theme SystemColors.WindowText.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                if (!this.isForeColorSet)
                {
                    switch (EffectiveTheme)
                    {
                        default:
                            return SystemColors.WindowText;
                        case PdnTheme.Dark:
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

        /// <summary>
        /// The flag is cleared after the base reset, so the getter goes back to the theme-derived
        /// color.
        /// </summary>
        public override void ResetForeColor()
        {
            base.ResetForeColor();
            this.isForeColorSet = false;
        }

        /// <summary>
        /// Without an explicit value, the Dark theme gives AeroColors.ContentBackColor and every
        /// other theme SystemColors.Window.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                if (!this.isBackColorSet)
                {
                    switch (EffectiveTheme)
                    {
                        default:
                            return SystemColors.Window;
                        case PdnTheme.Dark:
                            return AeroColors.ContentBackColor;
                    }
                }
                else
                {
                    return base.BackColor;
                }
            }

            set
            {
                this.isBackColorSet = true;
                base.BackColor = value;
            }
        }

        public override void ResetBackColor()
        {
            base.ResetBackColor();
            this.isBackColorSet = false;
        }

        protected override void OnMouseEnter(
            EventArgs e)
        {
            // The point (-1, -1) lies outside the client area, so no item matches and any hover
            // highlight is cleared until the mouse moves.
            this.UpdateHotTrackIndex(new Point(-1, -1));
            base.OnMouseEnter(e);
        }

        protected override void OnMouseMove(
            MouseEventArgs e)
        {
            this.UpdateHotTrackIndex(e.Location);
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(
            EventArgs e)
        {
            this.UpdateHotTrackIndex(new Point(-1, -1));
            base.OnMouseLeave(e);
        }

        private void UpdateHotTrackIndex(
            Point mousePt)
        {
            int newHotTrackIndex = this.IndexFromPoint(mousePt);
            // Refresh runs only when the hovered item changes, so moving within one row does not
            // repaint.
            if (newHotTrackIndex != this.hotTrackIndex)
            {
                this.hotTrackIndex = newHotTrackIndex;
                this.Refresh();
            }
        }

        protected override void OnPaint(
            PaintEventArgs e)
        {
            // The clip area is filled first, which also covers the space below the last item.
            e.Graphics.FillRectangle(
                PenBrushCache.ThreadInstance.GetSolidBrush(this.BackColor),
                e.ClipRectangle);

            if (this.Items.Count > 0)
            {
                for (int i = 0; i < this.Items.Count; ++i)
                {
                    Rectangle itemRectangle = this.GetItemRectangle(i);

                    // Only rows that intersect the clip rectangle are drawn.
                    if (e.ClipRectangle.IntersectsWith(itemRectangle))
                    {
                        bool selected;
                        // Under SelectionMode.None no branch matches, so no row is drawn as
                        // selected.
                        if (this.SelectionMode == SelectionMode.One && this.SelectedIndex == i ||
                            this.SelectionMode == SelectionMode.MultiExtended && this.SelectedIndices.Contains(i) ||
                            this.SelectionMode == SelectionMode.MultiSimple && this.SelectedIndices.Contains(i)
                            )
                        {
                            selected = true;
                        }
                        else
                        {
                            selected = false;
                        }

                        DrawItemState state;

                        // NoAccelerator and NoFocusRect are always set here, and HotLight never
                        // is, so rows painted this way show no focus rectangle and get hover only
                        // from hotTrackIndex.
                        if (selected)
                        {
                            state = DrawItemState.Selected | DrawItemState.NoAccelerator | DrawItemState.NoFocusRect;
                        }
                        else
                        {
                            state = DrawItemState.Default | DrawItemState.NoAccelerator | DrawItemState.NoFocusRect;
                        }

                        this.OnDrawItem(new(e.Graphics, this.Font, itemRectangle, i, state, this.ForeColor, this.BackColor));
                    }
                }
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Raised for each row before OnDrawItemContent; a handler that sets Handled suppresses the
        /// default text drawing.
        /// </summary>
        public event EventHandler<DrawItemContentEventArgs>? DrawItemContent;

        /// <summary>
        /// Sealed, so subclasses change row content through OnDrawItemContent or the
        /// DrawItemContent event; an index of -1 or bounds with no area draw nothing.
        /// </summary>
        protected sealed override void OnDrawItem(
            DrawItemEventArgs e)
        {
            if (e.Index != -1 && e.Bounds.HasArea())
            {
                using (Direct2DFactoryPoolTicket d2dFactoryTicket = Direct2DFactory.Use())
                {
                    DrawingContextUtil.Draw(
                        d2dFactoryTicket.Ref,
                        e.Graphics,
                        (RectInt32)e.Bounds,
                        antiAliasing: false,
                        dc =>
                        {
                            // Order sets the layering: background, then highlight, then content,
                            // and the focus rectangle last on top.
                            this.OnDrawItemBackground(dc, e);
                            this.OnDrawItemHighlight(dc, e);

                            // E.g. row bounds from (0, 0) to (100, 21) with 4-pixel margins give
                            // content edges left 4, top 4, right 96, bottom 17.
                            Int32 left = e.Bounds.Left + this.leftMargin;
                            Int32 top = e.Bounds.Top + this.topMargin;
                            Int32 right = e.Bounds.Right - this.rightMargin;
                            Int32 bottom = e.Bounds.Bottom - this.bottomMargin;

                            // A row narrower than its two margins, e.g. 6 pixels wide, gives left
                            // 4 > right 2, so no content is drawn.
                            if (left <= right && top <= bottom)
                            {
                                RectInt32 contentBounds = RectInt32.FromEdges(
                                    left,
                                    top,
                                    right,
                                    bottom);

                                var args = new DrawItemContentEventArgs(
                                    dc,
                                    e,
                                    contentBounds,
                                    this.selectionHighlightRenderer.EmbeddedTextBrush);

                                // The event fires before the virtual method, so a handler can set
                                // Handled in time for it to return early.
                                this.DrawItemContent?.Invoke(this, args);
                                this.OnDrawItemContent(args);
                            }

                            this.OnDrawItemFocusRectangle(dc, e);
                        });
                }
            }

            base.OnDrawItem(e);
        }

        private void OnDrawItemBackground(
            IDrawingContext dc,
            DrawItemEventArgs e)
        {
            dc.Clear(this.BackColor);
        }

        /// <summary>
        /// Disabled or grayed wins over selected, which wins over hover.
        /// </summary>
        private void OnDrawItemHighlight(
            IDrawingContext dc,
            DrawItemEventArgs e)
        {
            HighlightState highlightState;
            if (e.State.HasFlag(DrawItemState.Disabled) ||
                e.State.HasFlag(DrawItemState.Grayed))
            {
                // Disabled or grayed items take precedence over selection and hover, and are
                // mapped to the Normal highlight state.
                highlightState = HighlightState.Normal;
            }
            else if (e.State.HasFlag(DrawItemState.Selected))
            {
                // Selected rows use the Focused look whether or not the control has focus.
                highlightState = HighlightState.Focused;
            }
            else if (e.State.HasFlag(DrawItemState.HotLight) ||
                e.Index == this.hotTrackIndex)
            {
                highlightState = HighlightState.MouseOver;
            }
            else
            {
                highlightState = HighlightState.Normal;
            }

            RectInt32 highlightBounds = (RectInt32)e.Bounds;
            // Shrinking by one pixel on each side, e.g. 100×21 to 98×19, leaves a gap between
            // adjacent rows' highlights.
            highlightBounds.Inflate(-1, -1);

            this.selectionHighlightRenderer.HighlightState = highlightState;
            this.selectionHighlightRenderer.RenderBackground(dc, highlightBounds);
        }

        protected virtual void OnDrawItemContent(
            DrawItemContentEventArgs e)
        {
            // Set by a DrawItemContent handler that drew the row itself.
            if (e.Handled)
            {
                return;
            }

            object item = this.Items[e.DrawItemEventArgs.Index];
            // A null item text becomes empty, so the layout always gets a string.
            string str = this.GetItemText(item) ?? string.Empty;

            // Rows painted by OnPaint always carry NoAccelerator, so they use
            // DisplayHiddenOnPrefix.
            HotkeyRenderMode hkrm = e.DrawItemEventArgs.State.HasFlag(DrawItemState.NoAccelerator)
                ? HotkeyRenderMode.DisplayHiddenOnPrefix
                : HotkeyRenderMode.Enabled;

            TextLayout textLayout = UIText.CreateLayout(
                e.DrawingContext,
                str,
                e.DrawItemEventArgs.Font.NotNull(nameof(e.DrawItemEventArgs.Font)),
                hotkeyRenderMode: hkrm);

            ITextLayout drawingTextLayout = e.DrawingContext.GetCachedOrCreateResource(textLayout);

            double x = e.ContentBounds.Left;
            // Centers the text vertically, e.g. top 4, content height 13, text height 15 gives y =
            // 4 + (13 − 15) / 2 = 3, so taller text extends past the content bounds.
            float y = e.ContentBounds.Top + (e.ContentBounds.Height - drawingTextLayout.Metrics.Height) / 2;

            e.DrawingContext.DrawTextLayout(
                originX: x,
                originY: y,
                textLayout,
                this.selectionHighlightRenderer.EmbeddedTextBrush,
                DrawTextOptions.EnableColorFont);
        }

        private void OnDrawItemFocusRectangle(
            IDrawingContext dc,
            DrawItemEventArgs e)
        {
            // Rows painted by OnPaint carry NoFocusRect, so none of them get this rectangle.
            if (!e.State.HasFlag(DrawItemState.NoFocusRect))
            {
                dc.DrawFocusRectangle((RectFloat)e.Bounds);
            }
        }

        protected override void OnHandleCreated(
            EventArgs e)
        {
            base.OnHandleCreated(e);
            // Runs after the base call, so the handle exists when the handler is told.
            this.darkThemeHandler.RelayAfterHandleCreated();
        }

        void IOnThemeConfigChanged.OnThemeConfigChanged()
        {
            // Theme changes are forwarded to the handler.
            this.darkThemeHandler.RelayThemeConfigChanged();
        }

        bool IUxDarkThemeHandlerHost.IsHandleCreated => this.IsHandleCreated;
    }
}
