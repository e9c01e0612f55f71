/*
 * Shows a string property as read-only text: a heading with the display name, then the
 * description, the property's value and a footnote, stacked top to bottom. The constructor builds
 * the four labels and hooks each one's TextChanged to re-run layout. OnLayout sizes each label to
 * the client width, hides any whose text is null or empty, stacks the visible ones with a
 * DPI-scaled gap and sets the control's height to the total. A value change only rewrites the
 * value label's text, and that label's handler then triggers the relayout.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Controls;
using PaintDotNet.PropertySystem;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(StringProperty),
                         PropertyControlType.Label)]
    internal sealed class LabelPropertyControl
        : PropertyControl<string, StringProperty>
    {
        private readonly HeadingLabel displayNameHeader;
        private readonly PdnLabel descriptionLabel;
        private readonly PdnLabel valueLabel;
        private readonly PdnLabel footnoteLabel;

        public LabelPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            // Layout stays suspended while the children are created and added; ResumeLayout(false)
            // then defers the first layout pass instead of running it here.
            SuspendLayout();

            displayNameHeader = new HeadingLabel
            {
                RightMargin = 0,
                Name = "displayName",
                Text = DisplayName,
                ShowLine = ShowHeaderLine,
            };
            // Label heights depend on wrapped text, so any text change must restack everything
            // below it.
            displayNameHeader.TextChanged += (s, e) => PerformLayout();

            descriptionLabel = new PdnLabel
            {
                Name = nameof(descriptionLabel),
                AutoSize = false,
                Text = Description,
            };
            descriptionLabel.TextChanged += (s, e) => PerformLayout();

            valueLabel = new PdnLabel
            {
                Name = nameof(valueLabel),
                AutoSize = false,
                Text = Property.Value,
            };
            valueLabel.TextChanged += (s, e) => PerformLayout();

            footnoteLabel = new PdnLabel
            {
                Name = nameof(footnoteLabel),
                AutoSize = false,
                Text = Footnote,
            };
            footnoteLabel.TextChanged += (s, e) => PerformLayout();

            Controls.AddRange([displayNameHeader, descriptionLabel, valueLabel, footnoteLabel]);

            ResumeLayout(performLayout: false);
        }

        /// <summary>
        /// Read from the control properties on every access; an empty footnote keeps the footnote
        /// label hidden.
        /// </summary>
        [PropertyControlProperty(DefaultValue = "")]
        public string Footnote => (string)ControlInfo.ControlProperties[ControlInfoPropertyNames.Footnote].Value;

        [PropertyControlProperty(DefaultValue = true)]
        public bool ShowHeaderLine => (bool)ControlInfo.ControlProperties[ControlInfoPropertyNames.ShowHeaderLine].Value;

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Gap of 4 DIPs, converted to whole pixels for the current UI scale.
            int spacing = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);
            Size clientSize = ClientSize;

            displayNameHeader.SuspendLayout();
            descriptionLabel.SuspendLayout();
            valueLabel.SuspendLayout();
            footnoteLabel.SuspendLayout();

            bool visibleDisplayName = !string.IsNullOrEmpty(DisplayName);
            bool visibleDescription = !string.IsNullOrEmpty(Description);
            bool visibleValue = !string.IsNullOrEmpty(Property.Value);
            bool visibleFootnote = !string.IsNullOrEmpty(Footnote);

            // Adjust each label to take full width
            displayNameHeader.Size = visibleDisplayName
                ? new Size(clientSize.Width, displayNameHeader.GetPreferredSize(new Size(clientSize.Width, 0)).Height)
                : new Size(clientSize.Width, 0);
            // Hidden labels keep the full width but get zero height, so they add nothing to the
            // stack.
            descriptionLabel.Size = visibleDescription ? descriptionLabel.GetPreferredSize(clientSize.Width, 1) : new Size(clientSize.Width, 0);
            valueLabel.Size = visibleValue ? valueLabel.GetPreferredSize(new Size(clientSize.Width, 1)) : new Size(clientSize.Width, 0);
            footnoteLabel.Size = visibleFootnote ? footnoteLabel.GetPreferredSize(clientSize.Width, 1) : new Size(clientSize.Width, 0);

            displayNameHeader.Visible = visibleDisplayName;
            descriptionLabel.Visible = visibleDescription;
            valueLabel.Visible = visibleValue;
            footnoteLabel.Visible = visibleFootnote;

            // Each label is placed at the current y before its gap is added to y. With heading 20,
            // no description, value 15, footnote 12 and spacing 4: value sits at 20 and y becomes
            // 39, footnote sits at 39 and y becomes 55.
            int y = 0;

            displayNameHeader.Location = new Point(0, y);
            if (visibleDisplayName)
            {
                y += displayNameHeader.Height;
            }

            descriptionLabel.Location = new Point(0, y);
            if (visibleDescription)
            {
                // A gap is added only when some earlier label is visible, so the first visible
                // label never gets one.
                y += visibleDisplayName ? spacing : 0; // spacing between elements
                y += descriptionLabel.Height;
            }

            valueLabel.Location = new Point(0, y);
            if (visibleValue)
            {
                y += visibleDisplayName || visibleDescription ? spacing : 0; // spacing between elements
                y += valueLabel.Height;
            }

            footnoteLabel.Location = new Point(0, y);
            if (visibleFootnote)
            {
                y += visibleDisplayName || visibleDescription || visibleValue ? spacing : 0; // spacing between elements
                y += footnoteLabel.Height;
            }

            footnoteLabel.ResumeLayout();
            valueLabel.ResumeLayout();
            descriptionLabel.ResumeLayout();
            displayNameHeader.ResumeLayout();

            // Only the height follows the content; the width set by the parent is kept.
            ClientSize = new Size(clientSize.Width, y);

            base.OnLayout(e);
        }

        protected override bool OnFirstSelect() => false;

        protected override void OnPropertyValueChanged()
        {
            // Setting Text fires TextChanged, which calls PerformLayout and resizes the control
            // for the new wrapped height.
            valueLabel.Text = Property.Value;
        }

        protected override void OnPropertyReadOnlyChanged()
        {
            // All four labels are enabled or disabled together, following the property's read-only
            // state.
            displayNameHeader.Enabled = !Property.ReadOnly;
            descriptionLabel.Enabled = !Property.ReadOnly;
            valueLabel.Enabled = !Property.ReadOnly;
            footnoteLabel.Enabled = !Property.ReadOnly;
        }
    }
}
