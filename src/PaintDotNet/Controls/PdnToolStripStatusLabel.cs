/*
 * A status label whose Image takes a scaled resource: it keeps that resource and pushes the
 * resource's image to the base label.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal sealed class PdnToolStripStatusLabel
        : ToolStripStatusLabel
    {
        private Resources.ScaledResource<Image>? image;

        public PdnToolStripStatusLabel()
        {
        }

        public Resources.ScaledResource<Image>? Image
        {
            get => this.image;
            set
            {
                // Assigning the same object does nothing; assigning null clears the base image.
                if (value != this.image)
                {
                    this.image = value;
                    base.Image = this.image?.Resource;
                }
            }
        }
    }
}
