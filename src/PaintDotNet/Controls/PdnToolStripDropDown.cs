/*
 * A drop-down that applies tooltip theming when it is constructed.
 */
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnToolStripDropDown
        : ToolStripDropDown
    {
        public PdnToolStripDropDown()
        {
            ToolStripToolTipThemingHelper.Initialize(this);
        }
    }
}
