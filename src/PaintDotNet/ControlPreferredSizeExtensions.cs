using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet;

/// <summary>
/// Shorter forms of <see cref="Control.GetPreferredSize(Size)"/> for laying out dialogs. A zero
/// in the proposed size means no constraint on that axis, as Windows Forms takes it.
/// </summary>
internal static class ControlPreferredSizeExtensions
{
    /// <summary>
    /// The size the control wants with no constraint.
    /// </summary>
    public static Size GetPreferredSize(this Control control)
    {
        return control.GetPreferredSize(Size.Empty);
    }

    /// <summary>
    /// The size the control wants at most <paramref name="width"/> wide (a label wraps its text
    /// to it), with no constraint on its height.
    /// </summary>
    public static Size GetPreferredSize(this Control control, int width)
    {
        return control.GetPreferredSize(new Size(width, 0));
    }
}
