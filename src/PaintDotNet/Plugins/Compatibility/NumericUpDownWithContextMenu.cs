using System.Windows.Forms;

namespace PaintDotNet.Plugins.Compatibility;

/// <summary>
/// The NumericUpDown that older plugins made for the classic Windows Forms get in place of theirs
/// (SBCommonAssemblyLoader redirects their NumericUpDown and their setting of a control's
/// ContextMenu here): it keeps the classic context menu they set and shows it on a right click.
/// </summary>
public class NumericUpDownWithContextMenu
    : NumericUpDown
{
    public new ContextMenu? ContextMenu { get; set; }

    protected override void OnMouseUp(MouseEventArgs mevent)
    {
        base.OnMouseUp(mevent);

        if (mevent.Button == MouseButtons.Right && this.ContextMenu is not null)
        {
            this.ContextMenu.Show(this, mevent.Location);
        }
    }
}
