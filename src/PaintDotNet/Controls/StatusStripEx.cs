/*
 * A status strip with click-through enabled whose item images are sized as square 16-DIP icons
 * converted to pixels at the current UI scale.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet;

namespace PaintDotNet.Controls
{
    internal class StatusStripEx
        : StatusStrip
    {
        public StatusStripEx()
        {
            this.AllowClickThrough = true;
            // Width and height use the same converted value, so item images stay square at any
            // scale.
            this.ImageScalingSize = new System.Drawing.Size(UIScaleFactor.Current.ConvertDipsToPixelsInt(BaseForm.DefaultIconSize16), UIScaleFactor.Current.ConvertDipsToPixelsInt(BaseForm.DefaultIconSize16));
        }
    }
}
