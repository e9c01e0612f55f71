using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// The program's tool strip, beside MenuStripEx and StatusStripEx: it takes a click that also
    /// activates its window, and its images are 16 DIPs square, scaled to the display.
    /// </summary>
    internal class ToolStripEx
        : ToolStrip
        , IIsDisposed
    {
        public ToolStripEx()
        {
            this.AllowClickThrough = true;
            this.ImageScalingSize = (Size)UIScaleFactor.Current.ConvertDipsToPixelsInt(16, 16);
        }

        bool IIsDisposed.IsDisposed => base.IsDisposed;
    }
}
