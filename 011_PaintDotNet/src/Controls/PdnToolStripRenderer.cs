using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// The renderer of the program's menus and tool strips (the context menus of the rich text box
/// and the list view set it). Written here only as far as those callers use it: it draws as the
/// Windows Forms professional renderer, with square edges. The themed colours and the Direct2D
/// item text that the status strip's renderer overrides are not written yet.
/// </summary>
internal class PdnToolStripRenderer
    : ToolStripProfessionalRenderer
{
    public PdnToolStripRenderer()
    {
        this.RoundedEdges = false;
    }
}
