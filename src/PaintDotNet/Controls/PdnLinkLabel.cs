/*
 * Adds clickable link ranges to the DirectWrite label, using WinForms LinkLabel.Link objects held
 * in a collection that notifies its owner on every change. GetResolvedLinks turns the stored links
 * into concrete start/length pairs on each call, treating an empty collection as one link over the
 * whole text. Painting, hit testing, focus movement and activation all index into that resolved
 * list. Link styling is added in the layout hook as underline and foreground extents. Hit testing
 * rebuilds the same configured layout on a null drawing context to map a point to a character
 * position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.DirectWrite;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using PaintDotNet.VisualStyling;
using SystemColors = System.Drawing.SystemColors;

#nullable enable

namespace PaintDotNet.Controls
{
    internal class PdnLinkLabel
        : PdnLabel
    {
        private readonly LinkCollection links;
        /// <summary>
        /// Created lazily and reused while the collection is empty, so repeated activations report
        /// the same Link object and its Visited flag persists.
        /// </summary>
        private LinkLabel.Link? defaultLink;
        private Color? linkColor;
        private Color? disabledLinkColor;
        private bool shrinkToFit;
        /// <summary>
        /// Indices into the resolved link list, with -1 meaning none. OnLinksChanged resets all
        /// three on every collection edit.
        /// </summary>
        private int focusedLinkIndex;
        private int hoveredLinkIndex;
        private int mouseDownLinkIndex;

        public PdnLinkLabel()
        {
            this.links = new(this);
            this.shrinkToFit = false;
            this.focusedLinkIndex = -1;
            this.hoveredLinkIndex = -1;
            this.mouseDownLinkIndex = -1;

            // Selectable and a tab stop, so links can be reached with Tab and activated from the
            // keyboard.
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
        }

        public LinkCollection Links => this.links;

        /// <summary>
        /// Reads the first link's range, or (0, -1) when there is none. The setter replaces all
        /// links with at most one. An area whose IsEmpty is true leaves the collection empty, which
        /// GetResolvedLinks then treats as a whole-text link.
        /// </summary>
        public LinkArea LinkArea 
        {
            get => this.links.Count == 0
                ? new LinkArea(0, -1)
                : this.links[0] is LinkLabel.Link link
                    ? new LinkArea(link.Start, link.Length)
                    : new LinkArea(0, -1);

            set
            {
                this.links.Clear();
                if (!value.IsEmpty)
                {
                    this.links.Add(new LinkLabel.Link(value.Start, value.Length));
                }
            }
        }

        /// <summary>
        /// Unset means the theme-dependent default, recomputed on each read. Assigning repaints
        /// only when the value actually differs.
        /// </summary>
        public Color LinkColor
        {
            get => this.linkColor ?? GetDefaultLinkColor();
            set
            {
                if (this.linkColor != value)
                {
                    this.linkColor = value;
                    Invalidate();
                }
            }
        }

        private Color GetDefaultLinkColor()
        {
            // In the dark Arctic theme a fixed color replaces the system hot-track color.
            if (ThemeConfig.EffectiveTheme == PdnTheme.Arctic && VisualStyling.AeroColors.IsDark)
            {
                return Color.FromArgb(-11226113);
            }
            return SystemColors.HotTrack;
        }

        public Color DisabledLinkColor
        {
            get => this.disabledLinkColor ?? SystemColors.GrayText;
            set
            {
                if (this.disabledLinkColor != value)
                {
                    this.disabledLinkColor = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// When on, OnConfigureTextLayout reduces the layout's font size to fit the layout area.
        /// </summary>
        public bool ShrinkToFit
        {
            get => this.shrinkToFit;
            set
            {
                if (this.shrinkToFit != value)
                {
                    this.shrinkToFit = value;
                    Invalidate();
                }
            }
        }

        public event LinkLabelLinkClickedEventHandler? LinkClicked;

        protected virtual void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            LinkClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Runs for painting, measuring and this class's own hit tests, so the shrunken font and
        /// link formatting apply to all of them and hit positions match the painted text. Shrinking
        /// happens before link extents are added. Each link with a positive resolved length gets an
        /// underline and a brush. The brush uses LinkColor only when both the control and that link
        /// are enabled, and DisabledLinkColor otherwise.
        /// </summary>
        protected override void OnConfigureTextLayout(IDrawingContext dc, TextLayout textLayout, SizeInt32 layoutSize)
        {
            base.OnConfigureTextLayout(dc, textLayout, layoutSize);

            if (this.shrinkToFit)
            {
                UIText.AdjustFontSizeToFitLayoutSize(dc, textLayout, layoutSize.Width, layoutSize.Height, 0.6, 0.025);
            }

            bool isEnabled = Enabled;

            foreach (ResolvedLink resolvedLink in GetResolvedLinks())
            {
                if (resolvedLink.Length <= 0)
                {
                    continue;
                }

                TextRange range = new(resolvedLink.Start, resolvedLink.Length);

                textLayout.FormattingExtents.Add(
                    new(range, TextFormattingProperty.Underline, true));

                SolidColorBrush brush = SolidColorBrushCache.Get(
                    (isEnabled && resolvedLink.Enabled)
                        ? this.LinkColor
                        : this.DisabledLinkColor);

                textLayout.FormattingExtents.Add(
                    new(range, TextFormattingProperty.Foreground, brush));
            }
        }

        /// <summary>
        /// The focus rectangle is drawn over the base rendering, around the focused link's bounding
        /// box. It appears only while the control has focus and the index is within the resolved
        /// list; a link whose bounds can't be found gets none.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            IReadOnlyList<ResolvedLink> resolvedLinks = GetResolvedLinks();
            if (Focused && 
                this.focusedLinkIndex >= 0 && 
                this.focusedLinkIndex < resolvedLinks.Count &&
                GetLinkBounds(resolvedLinks[this.focusedLinkIndex]) is Rectangle focusBounds)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, focusBounds);
            }
        }

        /// <summary>
        /// Each move rebuilds a text layout through HitTestLink. The cursor changes only when the
        /// hovered link changes, and shows a hand only over an enabled link in an enabled control.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            int hoveredIndex = HitTestLink(e.Location);
            if (hoveredIndex != this.hoveredLinkIndex)
            {
                this.hoveredLinkIndex = hoveredIndex;
                bool canActivate = Enabled && IsLinkEnabledAt(hoveredIndex);
                Cursor = canActivate ? Cursors.Hand : Cursors.Default;
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.hoveredLinkIndex = -1;
            Cursor = Cursors.Default;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// A left press on an activatable link records it as pressed, makes it the focused link and
        /// takes focus. A press elsewhere clears the pressed index, so a later release can't
        /// activate an earlier link.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int pressedIndex = HitTestLink(e.Location);
                if (Enabled && IsLinkEnabledAt(pressedIndex))
                {
                    this.mouseDownLinkIndex = pressedIndex;
                    this.focusedLinkIndex = pressedIndex;
                    Focus();
                    Invalidate();
                }
                else
                {
                    this.mouseDownLinkIndex = -1;
                }
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// A link is activated only when the left button is released over the same link it was
        /// pressed on; moving off before release cancels. The pressed index is cleared either way.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.mouseDownLinkIndex >= 0)
            {
                int releasedIndex = HitTestLink(e.Location);
                if (releasedIndex == this.mouseDownLinkIndex)
                {
                    ActivateLink(releasedIndex, e.Button);
                }

                this.mouseDownLinkIndex = -1;
            }

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Enter and Space are claimed as input keys while a link has focus, so they reach
        /// OnKeyDown instead of being handled as dialog keys by the form.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            Keys keyCode = keyData & Keys.KeyCode;
            if ((keyCode is Keys.Enter or Keys.Space) && this.focusedLinkIndex >= 0)
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // ActivateLink indexes the resolved list unchecked, so the range check is needed here.
            // MouseButtons.None in the event args marks a keyboard activation.
            if ((e.KeyCode is Keys.Enter or Keys.Space) &&
                this.focusedLinkIndex >= 0 &&
                this.focusedLinkIndex < GetResolvedLinks().Count &&
                Enabled &&
                IsLinkEnabledAt(this.focusedLinkIndex))
            {
                ActivateLink(this.focusedLinkIndex, MouseButtons.None);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Tab and Shift+Tab first move among enabled links inside this control. Only when no
        /// enabled link remains in that direction does the key fall through, letting focus leave
        /// the control. With links 0 and 2 enabled and 1 disabled, Tab from 0 goes to 2, and Tab
        /// from 2 leaves.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Tab && Focused)
            {
                bool forward = (keyData & Keys.Shift) == 0;
                int nextIndex = GetNextEnabledLinkIndex(this.focusedLinkIndex, forward);
                if (nextIndex >= 0 && nextIndex != this.focusedLinkIndex)
                {
                    this.focusedLinkIndex = nextIndex;
                    Invalidate();
                    return true;
                }
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// When focus arrives by tabbing, the first enabled link is chosen going forward, or the
        /// last going backward. The backward search starts at Count so that index Count-1 is
        /// checked first.
        /// </summary>
        protected override void Select(bool directed, bool forward)
        {
            if (directed)
            {
                this.focusedLinkIndex = forward
                    ? GetNextEnabledLinkIndex(-1, true)
                    : GetNextEnabledLinkIndex(GetResolvedLinks().Count, false);
            }

            base.Select(directed, forward);
        }

        /// <summary>
        /// If no link is focused yet, the first enabled link is chosen; the index stays -1 when
        /// none is enabled. The repaint shows the focus rectangle.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if (this.focusedLinkIndex < 0)
            {
                this.focusedLinkIndex = GetNextEnabledLinkIndex(-1, true);
            }

            Invalidate();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Repaints to remove the focus rectangle. The focused index is kept for when focus
        /// returns.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Callers validate the index first. The link is marked visited before LinkClicked is
        /// raised.
        /// </summary>
        private void ActivateLink(int index, MouseButtons button)
        {
            LinkLabel.Link link = GetResolvedLinks()[index].Link;
            link.Visited = true;
            OnLinkClicked(new LinkLabelLinkClickedEventArgs(link, button));
        }

        /// <summary>
        /// Converts the client point to layout coordinates by removing the top-left padding, then
        /// asks a freshly configured layout which character lies there. Points outside the text
        /// yield -1. The first link whose range contains the position wins, so overlapping links
        /// resolve to the lower index. For a link with Start 4 and Length 3, positions 4 to 6 hit
        /// and 7 does not.
        /// </summary>
        private int HitTestLink(Point clientPoint)
        {
            IReadOnlyList<ResolvedLink> resolvedLinks = GetResolvedLinks();
            if (resolvedLinks.Count == 0)
            {
                return -1;
            }

            Padding padding = Padding;
            float x = clientPoint.X - padding.Left;
            float y = clientPoint.Y - padding.Top;
            if (x < 0 || y < 0)
            {
                return -1;
            }

            SizeInt32 layoutSize = GetLayoutSize();
            int textPosition = DrawingHelpers.DrawWithErrorHandling(DrawingContext.BeginDrawNull, dc =>
            {
                TextLayout textLayout = CreateConfiguredTextLayout(dc, layoutSize);
                HitTestPointResult hit = dc.GetCachedOrCreateResource<ITextLayout>(textLayout).HitTestPoint(new Point2Float(x, y));
                return hit.IsInside ? hit.Metrics.TextPosition : -1;
            });

            if (textPosition < 0)
            {
                return -1;
            }

            for (int i = 0; i < resolvedLinks.Count; i++)
            {
                ResolvedLink link = resolvedLinks[i];
                if (link.Length > 0 &&
                    textPosition >= link.Start &&
                    textPosition < link.Start + link.Length)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// A link that wraps produces several hit-test rectangles. Their union box is returned,
        /// with the origin floored and the size rounded up, then shifted by the padding into client
        /// coordinates. Returns null for a zero-length link or when no metrics come back.
        /// </summary>
        private Rectangle? GetLinkBounds(ResolvedLink link)
        {
            if (link.Length <= 0)
            {
                return null;
            }

            Padding padding = Padding;
            SizeInt32 layoutSize = GetLayoutSize();
            return DrawingHelpers.DrawWithErrorHandling(DrawingContext.BeginDrawNull, dc =>
            {
                TextLayout textLayout = CreateConfiguredTextLayout(dc, layoutSize);
                IReadOnlyList<HitTestMetrics> metrics = dc
                    .GetCachedOrCreateResource<ITextLayout>(textLayout)
                    .HitTestTextRange(new TextRange(link.Start, link.Length), new Point2Float(0, 0));

                if (metrics.Count == 0)
                {
                    return default(Rectangle?);
                }

                float minX = float.MaxValue;
                float minY = float.MaxValue;
                float maxX = float.MinValue;
                float maxY = float.MinValue;

                foreach (HitTestMetrics metric in metrics)
                {
                    minX = Math.Min(minX, metric.Left);
                    minY = Math.Min(minY, metric.Top);
                    maxX = Math.Max(maxX, metric.Left + metric.Width);
                    maxY = Math.Max(maxY, metric.Top + metric.Height);
                }

                return new Rectangle(
                    (int)Math.Floor(minX) + padding.Left,
                    (int)Math.Floor(minY) + padding.Top,
                    (int)Math.Ceiling(maxX - minX),
                    (int)Math.Ceiling(maxY - minY));
            });
        }

        /// <summary>
        /// The same client-minus-padding area the text is laid out in when painting, clamped at
        /// zero, so hit tests and bounds match what is drawn.
        /// </summary>
        private SizeInt32 GetLayoutSize()
        {
            Padding padding = Padding;
            SizeInt32 clientSize = ClientSize;
            return new SizeInt32(
                Math.Max(0, clientSize.Width - padding.Horizontal),
                Math.Max(0, clientSize.Height - padding.Vertical));
        }

        /// <summary>
        /// Scans one step at a time from the index after (or before) startIndex, skipping disabled
        /// links, without wrapping around; returns -1 when none remain. Passing -1 forward or Count
        /// backward searches the whole list.
        /// </summary>
        private int GetNextEnabledLinkIndex(int startIndex, bool forward)
        {
            IReadOnlyList<ResolvedLink> resolvedLinks = GetResolvedLinks();
            int count = resolvedLinks.Count;
            if (count == 0)
            {
                return -1;
            }

            int delta = forward ? 1 : -1;
            int index = startIndex + delta;
            while (index >= 0 && index < count)
            {
                if (resolvedLinks[index].Enabled)
                {
                    return index;
                }

                index += delta;
            }

            return -1;
        }

        private bool IsLinkEnabledAt(int index)
        {
            IReadOnlyList<ResolvedLink> resolvedLinks = GetResolvedLinks();
            return index >= 0 && index < resolvedLinks.Count && resolvedLinks[index].Enabled;
        }

        /// <summary>
        /// Rebuilt on each call from the current Text, so it never holds stale ranges after a text
        /// change. A negative Length means "to the end of the text": with 10 characters, (3, -1)
        /// resolves to (3, 7) and (12, -1) to (12, 0), which callers skip as empty.
        /// </summary>
        private IReadOnlyList<ResolvedLink> GetResolvedLinks()
        {
            int textLength = Text.Length;
            if (this.links.Count == 0)
            {
                // With no links, the whole text acts as one link, so a plain PdnLinkLabel behaves
                // as a single link.
                this.defaultLink ??= new LinkLabel.Link(0, -1);
                return [new ResolvedLink(this.defaultLink, 0, textLength)];
            }

            ResolvedLink[] resolvedLinks = new ResolvedLink[this.links.Count];
            for (int i = 0; i < this.links.Count; i++)
            {
                LinkLabel.Link link = this.links[i];
                int start = link.Start;
                int length = link.Length < 0 ? Math.Max(0, textLength - start) : link.Length;
                resolvedLinks[i] = new ResolvedLink(link, start, length);
            }

            return resolvedLinks;
        }

        /// <summary>
        /// An edit may shift or remove entries, so the tracked indices are dropped rather than
        /// remapped.
        /// </summary>
        private void OnLinksChanged()
        {
            this.focusedLinkIndex = -1;
            this.hoveredLinkIndex = -1;
            this.mouseDownLinkIndex = -1;
            Invalidate();
        }

        /// <summary>
        /// Pairs a stored Link with its concrete range. Enabled reads through to the Link, so later
        /// changes to that link show up here.
        /// </summary>
        private readonly struct ResolvedLink
        {
            public ResolvedLink(LinkLabel.Link link, int start, int length)
            {
                Link = link;
                Start = start;
                Length = length;
            }

            public LinkLabel.Link Link { get; }

            public int Start { get; }

            public int Length { get; }

            public bool Enabled => Link.Enabled;
        }

        /// <summary>
        /// Each of the four mutation paths notifies the owner after the base change, and null links
        /// are refused on insert and set.
        /// </summary>
        public sealed class LinkCollection
            : Collection<LinkLabel.Link>
        {
            private readonly PdnLinkLabel owner;

            internal LinkCollection(PdnLinkLabel owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, LinkLabel.Link item)
            {
                ArgumentNullException.ThrowIfNull(item);
                base.InsertItem(index, item);
                this.owner.OnLinksChanged();
            }

            protected override void SetItem(int index, LinkLabel.Link item)
            {
                ArgumentNullException.ThrowIfNull(item);
                base.SetItem(index, item);
                this.owner.OnLinksChanged();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                this.owner.OnLinksChanged();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                this.owner.OnLinksChanged();
            }
        }
    }
}
