/*
 * A tool strip button whose image is held as a scaled resource. Its TabStop flag lets
 * PdnToolStrip's arrow-key navigation skip it.
 */
using PaintDotNet.Resources;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnToolStripButton
        : ToolStripButton,
        IPdnToolStripItem
    {
        private ScaledResource<Image>? image;

        public bool TabStop { get; set; } = true;

        public PdnToolStripButton()
            : base()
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
                // Assigning the same instance does nothing. A null value clears the base image.
                if (value != this.image)
                {
                    this.image = value;
                    base.Image = this.image?.Resource;
                }
            }
        }
    }
}
