/*
 * A separator whose preferred width is fixed while it keeps the height the base computes.
 */
using PaintDotNet.Rendering;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal sealed class PdnToolStripSeparator
        : ToolStripSeparator
    {
        public PdnToolStripSeparator()
        {
        }

        public override Size GetPreferredSize(Size constrainingSize)
        {
            var sizeInt = (SizeInt32)base.GetPreferredSize(constrainingSize);
            // The width is always 11, whatever the constraining size. Only the height comes from
            // the base.
            return new Size(11, sizeInt.Height);
        }
    }
}
