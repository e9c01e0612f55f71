/*
 * Context menu that sets up tooltip theming when constructed, and pushes an active-menu marker
 * when opened and pops it when closed, so openings and closings must come in pairs.
 */
using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnContextMenuStrip : ContextMenuStrip
    {
        public PdnContextMenuStrip()
        {
            ToolStripToolTipThemingHelper.Initialize(this);
        }

        protected override void OnOpened(EventArgs e)
        {
            MenuStripEx.PushMenuOrDropDownActive();
            base.OnOpened(e);
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            MenuStripEx.PopMenuOrDropDownActive();
            base.OnClosed(e);
        }
    }
}
