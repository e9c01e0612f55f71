/*
 * Shows an IIccBitmapSource property value as a vertical stack: a heading with the display name,
 * an optional description and a picture box that sizes itself to the bitmap. The constructor
 * builds the three children, and OnLayout stacks them top to bottom, then sets the control's own
 * height to fit them. A value change hands the new bitmap to the picture box, and its
 * BitmapChanged handler runs layout again.
 */
using PaintDotNet.Controls;
using PaintDotNet.PropertySystem;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(
        typeof(IccBitmapProperty),
        PropertyControlType.IccBitmap)]
    internal sealed class IccBitmapPropertyControl : PropertyControl<Imaging.IIccBitmapSource, IccBitmapProperty>
    {
        /// <summary>
        /// Only the constructor reads this, once, to set the header's ShowLine.
        /// </summary>
        [PropertyControlProperty(DefaultValue = true)]
        public bool ShowHeaderLine
        {
            get
            {
                return (bool)(ControlInfo.ControlProperties[ControlInfoPropertyNames.ShowHeaderLine].Value)!;
            }
        }

        private HeadingLabel header;
        private PdnLabel description;
        private AdvancedDirect2DPictureBox pictureBox;

        public IccBitmapPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            // Layout is suspended while the children are created and added, and
            // ResumeLayout(false) resumes it without forcing an immediate pass.
            SuspendLayout();

            this.header = new HeadingLabel
            {
                Name = nameof(header),
                RightMargin = 0,
                Text = DisplayName,
                ShowLine = this.ShowHeaderLine,
            };

            this.description = new PdnLabel
            {
                Name = "descriptionText",
                AutoSize = false,
                Text = Description
            };

            this.pictureBox = new AdvancedDirect2DPictureBox()
            {
                Name = nameof(pictureBox),
                Bitmap = Property.Value,
                AutoSize = true,
                SizeMode = Direct2DPictureBoxSizeMode.AutoSize,
                UseDCDeviceContextWhenWsExCompositedFound = false,
            };

            // Running layout again when the bitmap changes lets the control's height follow the
            // new picture size.
            this.pictureBox.BitmapChanged += (s, e) => { this.PerformLayout(); };

            this.Controls.AddRange([this.header, this.description, this.pictureBox]);

            ResumeLayout(false);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int dipsPadding1 = 4.ConvertDipsToPixelsInt();
            int dipsPadding2 = 4.ConvertDipsToPixelsInt();
            var cs = this.ClientSize;

            // The header gets the full width and the height it prefers at that width, and the
            // padding below it is skipped when that height is zero.
            this.header.SetBounds(0, 0, cs.Width, this.header.GetPreferredSize(new(cs.Width, 0)).Height);
            int lastBottom = this.header.Bottom;
            int nextTop = lastBottom + (this.header.Height == 0 ? 0 : dipsPadding1);

            this.description.Location = new(0, nextTop);
            this.description.Width = cs.Width;
            // An empty description collapses to zero height with no gap. With a 20 px header, 4
            // DIPs as 4 px and no text, the description sits at 24 with height 0, so the picture
            // box starts at 24.
            if (!string.IsNullOrEmpty(this.description.Text))
            {
                this.description.Height = this.description.GetPreferredSize(new(cs.Width, 1)).Height;
                lastBottom = this.description.Bottom;
                nextTop = lastBottom + dipsPadding2;
            }
            else
            {
                this.description.Height = 0;
                lastBottom = this.description.Bottom;
                nextTop = lastBottom;
            }

            // The picture box's own layout sets its AutoSize size before its Bottom is read.
            this.pictureBox.Location = new(0, lastBottom);
            this.pictureBox.PerformLayout();
            lastBottom = this.pictureBox.Bottom;

            // The height shrinks or grows to the stacked contents, and the width is kept as given.
            this.ClientSize = new(cs.Width, lastBottom);

            base.OnLayout(e);
        }

        protected override bool OnFirstSelect()
        {
            return false;
        }

        /// <summary>
        /// Nothing is toggled here, since no child control edits the value.
        /// </summary>
        protected override void OnPropertyReadOnlyChanged()
        {
        }

        /// <summary>
        /// Only the picture box shows the value, so it alone is updated.
        /// </summary>
        protected override void OnPropertyValueChanged()
        {
            this.pictureBox.Bitmap = Property.Value;
        }
    }
}
