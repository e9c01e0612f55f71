/*
 * Builds a tab page from a TabPageControlInfo by creating a WinForms control for each child info.
 * The children sit in one column inside the page's padding, at the padded width, with an 8-DIP gap
 * scaled to the page's DPI. GetPreferredSize adds up the same heights so a host can fit the page
 * to its content. FirstSelect offers focus to the children in order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// The tab page made from a TabPageControlInfo: its child controls stacked from top to bottom
    /// at the page's width.
    /// </summary>
    internal sealed class TabPageControl
        : TabPage,
          IFirstSelection
    {
        private const int SpacingDips = 8;
        /// <summary>
        /// Children in creation order, which is also their top-to-bottom order and the order in
        /// which they are offered focus.
        /// </summary>
        private readonly List<Control> children = new List<Control>();

        public TabPageControl(TabPageControlInfo controlInfo)
        {
            ArgumentNullException.ThrowIfNull(controlInfo);

            this.Text = controlInfo.Text ?? string.Empty;
            this.ToolTipText = controlInfo.ToolTipText!;

            // Layout is suspended while the children are added so it doesn't run once per child.
            // ResumeLayout(false) leaves the pass for later.
            SuspendLayout();

            foreach (ControlInfo child in controlInfo.GetChildControls())
            {
                Control control = child.CreateWinFormsControl();
                this.children.Add(control);
                this.Controls.Add(control);
            }

            ResumeLayout(false);
        }

        /// <summary>
        /// The gap scales with DPI: at 144 DPI it is 8 × 144 / 96 = 12 pixels.
        /// </summary>
        private int Spacing => (int)Math.Round(SpacingDips * this.DeviceDpi / 96.0);

        public override Size GetPreferredSize(Size proposedSize)
        {
            // A proposed width of 0 means unconstrained, so the page's current width is used
            // instead.
            int width = proposedSize.Width > 0 ? proposedSize.Width : this.Width;
            int height = this.Padding.Vertical;

            for (int i = 0; i < this.children.Count; ++i)
            {
                Control child = this.children[i];

                // Before a handle exists, Visible can read false only because the page is not
                // shown yet, so such a child is still counted.
                if (!child.Visible && child.IsHandleCreated)
                {
                    continue;
                }

                height += child.GetPreferredSize(new Size(width - this.Padding.Horizontal, 0)).Height;
                // No gap is added after the last child.
                height += i < this.children.Count - 1 ? this.Spacing : 0;
            }

            return new Size(width, height);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int width = this.ClientSize.Width - this.Padding.Horizontal;
            int y = this.Padding.Top;

            foreach (Control child in this.children)
            {
                int height = child.GetPreferredSize(new Size(width, 0)).Height;
                child.SetBounds(this.Padding.Left, y, width, height);
                // Each child sits directly below the previous one plus the gap. Every child is
                // placed, visible or not.
                y += height + this.Spacing;
            }

            base.OnLayout(levent);
        }

        /// <summary>
        /// Gives the focus to the first child that takes it.
        /// </summary>
        bool IFirstSelection.FirstSelect()
        {
            foreach (Control child in this.children)
            {
                if (child is IFirstSelection firstSelection && firstSelection.FirstSelect())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
