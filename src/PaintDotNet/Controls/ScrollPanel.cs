namespace PaintDotNet.Controls;

using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The ScrollPanel class is a Panel control that can ignore attempts to give it the focus.
/// </summary>
/// <remarks>
/// The ScrollPanel allows a panel to scroll without giving that control the focus. This allows the panel
/// to be manipulated without changing the focus.
/// </remarks>
internal class ScrollPanel 
    : Panel
{
    private const int WM_SETFOCUS = 0x0007;

    private bool ignoreSetFocus = false;

    /// <summary>
    /// Gets or sets whether to ignore attempts to give focus to the control.
    /// </summary>
    public bool IgnoreSetFocus
    {
        get
        {
            return this.ignoreSetFocus;
        }

        set
        {
            this.ignoreSetFocus = value;
        }
    }

    public Point ScrollPosition
    {
        get
        {
            // AutoScrollPosition reports negative offsets once scrolled, so they are negated here;
            // a view scrolled 120 pixels down reads as (0, 120).
            return new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
        }

        set
        {
            // The setter takes positive offsets as they are, matching what the getter returns.
            this.AutoScrollPosition = value;
        }
    }

    /// <summary>
    /// Overrides the default WndProc method. Ignores attempts to set the focus to the control.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
        // Only the focus message is dropped, so scrolling and input still reach the panel while
        // focus stays where it was, such as in a tool window.
        if (m.Msg == WM_SETFOCUS && this.IgnoreSetFocus)
        {
            return;
        }

        base.WndProc(ref m);
    }
}
