/*
 * A WinForms tab control built from a TabContainerControlInfo, with one TabPageControl per tab
 * page info. Its selected tab is kept in step with the info's TabContainerStateProperty both ways:
 * a change to the property's value moves the selection, and a selection change writes the new
 * index back into the property. During layout it sizes itself to fit the tallest page below the
 * tab strip.
 */
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    internal sealed class TabContainerControl
        : PdnTabControl,
        IFirstSelection
    {
        private readonly TabContainerControlInfo controlInfo;
        private readonly List<TabPageControl> tabPages;

        public TabContainerControl(
            TabContainerControlInfo controlInfo)
        {
            this.tabPages = new List<TabPageControl>();
            this.controlInfo = controlInfo;
            // Layout is held on the container and on each page while the pages are created and
            // added, then released at the end without forcing an immediate layout pass.
            this.SuspendLayout();

            int idx = 0;

            foreach (TabPageControlInfo tabPageInfo in controlInfo.TabPages)
            {
                TabPageControl tabPageControl = tabPageInfo.CreateWinFormsControl();
                tabPageControl.SuspendLayout();
                // Pages get consecutive TabIndex values in the order given by
                // controlInfo.TabPages.
                tabPageControl.TabIndex = idx;
                ++idx;
                this.tabPages.Add(tabPageControl);
                
                // A single page with tooltip text turns on tooltips for the whole control.
                if (tabPageControl.ToolTipText is not null)
                {
                    this.ShowToolTips = true;
                }
            }

            TabPageCollection tabPagesCollection = base.TabPages;
            var tabPagesArray = this.tabPages.ToArray();
            tabPagesCollection.AddRange(tabPagesArray);

            if (controlInfo.StateProperty is not null)
            {
                controlInfo.StateProperty.ValueChanged += OnStatePropertyValueChanged; /* no unhook required! */
                // The initial selection comes from the state's SelectedTabIndex.
                this.SelectedIndex = controlInfo.StateProperty.Value.SelectedTabIndex;
            }

            this.Multiline = true;
            this.ResumeLayout(false);

            foreach (TabPageControl tabPageControl in this.tabPages)
            {
                tabPageControl.ResumeLayout(false);
            }
        }

        protected override void OnLayout(
            LayoutEventArgs levent)
        {
            // The height is computed as the offset of the first page's top edge within this
            // control (the tab strip area) plus the tallest page's preferred height at the current
            // width; for example, an offset of 24 and a tallest page of 150 give a height of 174.
            Size clientSize = this.Size;

            int minWidth = clientSize.Width;
            int topMargin = 0;

            if (this.tabPages.Count > 0)
            {
                Point topLeft = this.tabPages[0].PointToScreen(new Point(0, 0));
                topMargin = this.PointToClient(topLeft).Y;
            }

            Rectangle tabRect = Rectangle.Empty;

            for (int i = 0; i < this.tabPages.Count; ++i)
            {
                Rectangle curRect = this.GetTabRect(i);
                tabRect = Rectangle.Union(tabRect, curRect);
            }

            int maxHeight = 0;

            for (int i = 0; i < this.tabPages.Count; ++i)
            {
                Control tabPage = this.tabPages[i];
                // Each page gets the container's width before it is measured, so the preferred
                // height reflects wrapping at that width.
                tabPage.Width = minWidth;
                Size preferredSize = tabPage.GetPreferredSize(new Size(minWidth, 0));
                maxHeight = Math.Max(maxHeight, preferredSize.Height);
            }

            var newSize = new Size(clientSize.Width, topMargin + maxHeight);
            this.Size = newSize;

            base.OnLayout(levent);
        }

        private void OnStatePropertyValueChanged(object? sender, ValueEventArgs<TabContainerState> e)
        {
            this.SelectedIndex = e.Value.SelectedTabIndex;
        }

        protected override void OnSelectedIndexChanged(
            EventArgs e)
        {
            // The state property is updated before base raises SelectedIndexChanged.
            UpdateStateProperty();
            base.OnSelectedIndexChanged(e);
        }

        private void UpdateStateProperty()
        {
            string? stateName = this.controlInfo.StateProperty?.Name;

            if (stateName is not null)
            {
                // The property is looked up again by name from the control info, and the found
                // control must hold a TabContainerStateProperty; any other type is treated as an
                // internal error.
                PropertyControlInfo? propertyControl = this.controlInfo.FindControlForPropertyName(stateName);

                if (propertyControl is not null)
                {
                    if (propertyControl.Property is not TabContainerStateProperty vtp)
                    {
                        throw new InternalErrorException();
                    }

                    using (vtp.InternalUseAsWritable(false))
                    {
                        // The record's with-expression copies the current state and changes only
                        // SelectedTabIndex.
                        TabContainerState newState = vtp.Value with { SelectedTabIndex = this.SelectedIndex };
                        vtp.Value = newState;
                    }
                }
            }
        }

        /// <summary>
        /// Gives first selection to the pages in tab order and stops at the first page that reports
        /// it took it; returns false if none did.
        /// </summary>
        bool IFirstSelection.FirstSelect()
        {
            foreach (TabPageControl? tabPg in this.TabPages)
            {
                bool? selected = ((IFirstSelection?)tabPg)?.FirstSelect();

                if (selected == true)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
