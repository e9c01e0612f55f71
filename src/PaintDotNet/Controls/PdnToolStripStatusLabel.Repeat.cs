/*
 * A status-bar label whose image is set as a ScaledResource. On assignment, the resource's
 * underlying Image is passed to the base label. A null value clears the base image, and assigning
 * an equal value does nothing.
 */
using PaintDotNet.Resources;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal sealed class PdnToolStripStatusLabel
        : ToolStripStatusLabel
    {
        private ScaledResource<Image>? image;

        public PdnToolStripStatusLabel()
        {
        }

        public new ScaledResource<Image>? Image
        {
            get
            {
                return this.image;
            }

            set
            {
                if (value != this.image)
                {
                    this.image = value;
                    base.Image = this.image?.Resource;
                }
            }
        }
    }
}
