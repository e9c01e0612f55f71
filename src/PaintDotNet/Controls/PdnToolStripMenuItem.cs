/*
 * A menu item that adds 2 DIPs of padding on every side and moves right-opening submenus back over
 * that padding. It also shows and hides its own tooltip through the parent strip's non-public
 * ToolTip, which it fetches again whenever the parent changes. Hovering shows the tooltip just
 * below the cursor, and clicking or leaving hides it. When no strip ToolTip was obtained, hover
 * and leave fall back to the base handlers.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnToolStripMenuItem
        : ToolStripMenuItem,
          IIsDisposed
    {
        public PdnToolStripMenuItem()
        {
            this.Padding = new Padding(
                UIScaleFactor.Current.ConvertDipsToPixelsInt(2),
                UIScaleFactor.Current.ConvertDipsToPixelsInt(2),
                UIScaleFactor.Current.ConvertDipsToPixelsInt(2),
                UIScaleFactor.Current.ConvertDipsToPixelsInt(2));
        }

        private ToolTip? internalToolTip = null;

        /// <summary>
        /// Calls the ToolStrip's non-public ToolTip getter directly, so this item can drive the
        /// strip's own tooltip.
        /// </summary>
        [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "get_ToolTip")]
        private static extern ToolTip? GetToolTip(ToolStrip toolStrip);

        protected override Point DropDownLocation
        {
            get
            {
                if (this.IsOnDropDown)
                {
                    Point location = base.DropDownLocation;
                    Padding margin = this.Padding;
                    ToolStripDropDownDirection dir = this.DropDownDirection;
                    Point adjustedLocation = location;

                    // Only right-opening drop-downs of an item that is itself on a drop-down are
                    // moved. They shift left by the total horizontal padding (4 DIPs with the
                    // constructor's padding) and up by 2 pixels.
                    if (dir == ToolStripDropDownDirection.Right)
                    {
                        adjustedLocation.X -= margin.Horizontal;
                        adjustedLocation.Y -= 2;
                    }

                    return adjustedLocation;
                }
                else
                {
                    return base.DropDownLocation;
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            ToolStrip p = this.Parent;

            if (p is not null)
            {
                // Hides any tooltip shown on the parent strip before the base click processing
                // runs.
                this.internalToolTip?.Hide(p);
            }

            base.OnClick(e);
        }

        protected override void OnParentChanged(ToolStrip oldParent, ToolStrip newParent)
        {
            base.OnParentChanged(oldParent, newParent);

            // The ToolTip belongs to the strip, not the item, so it is looked up again per parent.
            // A null value after detaching sends hover and leave back to the base handlers.
            this.internalToolTip = newParent is not null
                ? GetToolTip(newParent)
                : null;

        }

        protected override void OnMouseHover(EventArgs e)
        {
            if (this.internalToolTip is null)
            {
                base.OnMouseHover(e);
                return;
            }

            // Once an internal ToolTip exists, the base hover handler is never called on this
            // path, even when these checks fail.
            if (this.Parent is not null
                && this.Parent.ShowItemToolTips
                && this.ToolTipText is not null
                && System.Windows.Forms.Cursor.Current != null)
            {
                Cursor? currentCursor = System.Windows.Forms.Cursor.Current;

                if (currentCursor is null)
                {
                    base.OnMouseHover(e);
                    return;
                }

                // Moves the tooltip below the cursor image. For example, a 32x32 cursor with its
                // hotspot at (0,0) gives an offset of +1 in X and +32 in Y before converting to
                // the strip's client coordinates.
                Point p = Control.MousePosition;
                p.X += currentCursor.HotSpot.X + 1;
                p.Y += currentCursor.Size.Height - currentCursor.HotSpot.Y;
                Point controlCoords = this.Parent.PointToClient(p);

                // Uses the duration overload, so the tooltip stays up for the ToolTip's
                // AutoPopDelay milliseconds.
                this.internalToolTip.Show(this.ToolTipText, this.Parent, controlCoords, this.internalToolTip.AutoPopDelay);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (this.internalToolTip is null)
            {
                base.OnMouseLeave(e);
                return;
            }

            if (this.Parent is not null)
            {
                // Hides the strip tooltip; the base leave handler is not called on this path.
                this.internalToolTip.Hide(this.Parent);
            }
        }

        /// <summary>
        /// Forwards the explicit interface member to the component's own IsDisposed.
        /// </summary>
        bool IIsDisposed.IsDisposed => this.IsDisposed;
    }
}
