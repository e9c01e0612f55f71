/*
 * Base for string-property controls that stack a heading, a path text box with a browse button
 * beside it, and a description. Subclasses supply the button's tooltip and its browse action, and
 * read or write the box through PathText. Edits in the box flow to the property, cut to its
 * MaxLength, and property changes flow back into the box. Both directions compare before
 * assigning, so neither handler re-triggers the other endlessly. Layout sets the control's height
 * to fit its content.
 */
using PaintDotNet.Controls;
using PaintDotNet.Resources;
using PaintDotNet.PropertySystem;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    internal abstract class FileSystemPropertyControl 
        : PropertyControl<string, StringProperty>
    {
        [PropertyControlProperty(DefaultValue = true)]
        public bool ShowHeaderLine => (bool)ControlInfo.ControlProperties[ControlInfoPropertyNames.ShowHeaderLine].Value;

        private HeadingLabel header;
        private PdnPushButton browseButton;
        private PdnTextBox pathBox;
        private PdnLabel description;

        protected string PathText
        {
            get => this.pathBox.Text;
            set => this.pathBox.Text = value;
        }

        /// <summary>
        /// Called from this class's constructor, before a subclass constructor body runs, so
        /// overrides must not rely on subclass state.
        /// </summary>
        protected abstract string OnGetBrowseButtonToolTip();

        protected abstract void OnBrowseButtonClicked();
        
        private void OnBrowseButtonClicked(object sender, EventArgs e)
        {
            this.pathBox.Focus();
            OnBrowseButtonClicked();
        }

        private void OnPathBoxTextChanged(object sender, EventArgs e)
        {
            string text;

            // The box's MaxLength only limits typing, so text set through PathText can be longer.
            // For example, with MaxLength 260, a 300-character path stores only its first 260
            // characters.
            if (this.pathBox.Text.Length > base.Property.MaxLength)
            {
                text = this.pathBox.Text.Substring(0, base.Property.MaxLength);
            }
            else
            {
                text = this.pathBox.Text;
            }

            // The comparison skips redundant assignments, so setting the property does not loop
            // back through OnPropertyValueChanged.
            if (base.Property.Value != text)
            {
                base.Property.Value = text;
            }
        }

        public FileSystemPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            // Layout stays suspended until all children are created and added. ResumeLayout(false)
            // then resumes it without forcing an immediate pass.
            this.SuspendLayout();

            this.header = new HeadingLabel();
            this.browseButton = new PdnPushButton();
            this.pathBox = new PdnTextBox();
            this.description = new PdnLabel();

            header.Name = "header";
            header.Text = DisplayName;
            header.RightMargin = 0;
            header.ShowLine = ShowHeaderLine;

            description.Name = "description";
            description.Text = Description;

            pathBox.Name = "textBox";
            pathBox.TextChanged += OnPathBoxTextChanged;
            pathBox.MaxLength = Property.MaxLength;

            browseButton.Name = "browse";
            browseButton.AutoSize = false;
            browseButton.Image = UIImageResource.Get("Icons.MenuFileOpenIcon").ScaledImage;
            browseButton.Click += OnBrowseButtonClicked;
            // The tooltip text is fetched once, here, so it does not change after construction.
            this.ToolTip.SetToolTip(browseButton, OnGetBrowseButtonToolTip());

            Controls.AddRange(
                new Control[]
                    {
                        header,
                        pathBox,
                        description,
                        browseButton
                    });

            base.ResumeLayout(false);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // The DIP values are converted to pixels on each layout, so they follow the current UI
            // scale.
            int textBoxLeftMargin = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);
            int headingTextBoxSpacing = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);

            Size clientSize = ClientSize;

            header.SetBounds(
                0, 
                0, 
                clientSize.Width, 
                header.GetPreferredSize(new Size(clientSize.Width, 0)).Height);

            int browseButtonWidth = UIScaleFactor.Current.ConvertDipsToPixelsInt(23);
            int browseButtonHeight = UIScaleFactor.Current.ConvertDipsToPixelsInt(23);
            // At scale 1 with a width of 200, the button is 23 by 23 at x = 177, four pixels below
            // the header. The path box then spans x 0 to 173, on the same row.
            browseButton.SetBounds(
                clientSize.Width - browseButtonWidth, 
                header.Bottom + textBoxLeftMargin, 
                browseButtonWidth, 
                browseButtonHeight);

            pathBox.Width = browseButton.Left - headingTextBoxSpacing;
            pathBox.Height = UIScaleFactor.Current.ConvertDipsToPixelsInt(23);
            pathBox.Location = new Point(0, header.Bottom + textBoxLeftMargin);

            int desterY = Math.Max(browseButton.Bottom, pathBox.Bottom);
            // The description sits four pixels below the taller of the box and button when there
            // is a description, and directly under them otherwise.
            description.Location = new Point(0, (string.IsNullOrEmpty(Description) ? 0 : textBoxLeftMargin) + desterY);

            description.Width = clientSize.Width;
            // An empty description gets zero height, so it adds nothing to the control's height.
            description.Height = string.IsNullOrEmpty(description.Text) ? 0 : description.GetPreferredSize(new Size(clientSize.Width, 1)).Height;

            // Only the height changes: the control grows or shrinks to end at the description's
            // bottom, and its width is kept.
            ClientSize = new Size(clientSize.Width, description.Bottom);

            base.OnLayout(e);
        }

        protected override void OnDisplayNameChanged()
        {
            header.Text = DisplayName;
            base.OnDisplayNameChanged();
        }

        protected override void OnDescriptionChanged()
        {
            description.Text = Description;
            base.OnDescriptionChanged();
        }

        /// <summary>
        /// The path box is disabled and also marked ReadOnly, so it stays uneditable under both
        /// flags.
        /// </summary>
        protected override void OnPropertyReadOnlyChanged()
        {
            header.Enabled = !Property.ReadOnly;
            browseButton.Enabled = !Property.ReadOnly;
            pathBox.Enabled = !Property.ReadOnly;
            pathBox.ReadOnly = Property.ReadOnly;
            description.Enabled = !Property.ReadOnly;
        }

        protected override void OnPropertyValueChanged()
        {
            // The comparison keeps the TextChanged handler from writing an unchanged value back to
            // the property.
            if (this.pathBox.Text != base.Property.Value)
            {
                pathBox.Text = base.Property.Value!;
            }
        }

        protected override bool OnFirstSelect()
        {
            // On first selection, focus goes to the path box rather than to the heading or the
            // button.
            this.pathBox.Select();
            return true;
        }
    }
}
