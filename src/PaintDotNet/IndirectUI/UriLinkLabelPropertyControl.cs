/*
 * Shows a Uri property as a heading above a clickable link label, with a tool tip holding the Uri
 * text. The constructor builds both child controls and fills their text once, and the
 * property-system change hooks refresh the same controls later. OnLayout stacks the link under the
 * heading and fits the control's height to them. A click opens the Uri only for http or https
 * schemes.
 */
using PaintDotNet.Controls;
using static PaintDotNet.ObjectExtensions;
using PaintDotNet.PropertySystem;
using PaintDotNet.Shell;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(UriProperty), PropertyControlType.LinkLabel)]
    internal sealed class UriLinkLabelPropertyControl
        : PropertyControl<
            Uri,
            UriProperty>
    {
        private HeadingLabel header;
        private PdnLinkLabel linkLabel;
        private ToolTip toolTip;

        public UriLinkLabelPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            // Layout stays suspended while the children are created and added, and the resume does
            // not force a layout pass, so sizing waits for OnLayout.
            SuspendLayout();

            this.header = new HeadingLabel();
            this.linkLabel = new PdnLinkLabel();
            this.toolTip = new ToolTip();

            this.header.Name = "header";
            this.header.Text = DisplayName;
            this.header.RightMargin = 0;
            this.header.ShowLine = ShowHeaderLine;

            this.linkLabel.Name = "linkLabel";
            UpdateLinkLabelText();
            this.linkLabel.LinkClicked += OnLinkLabelLinkClicked;

            UpdateToolTipText();

            Controls.AddRange([
                header,
                linkLabel
            ]);

            ResumeLayout(performLayout: false);

            ControlToolTipThemingHelper.Initialize(this, this.toolTip);
        }

        [PropertyControlProperty(DefaultValue = true)]
        public bool ShowHeaderLine =>
            (bool)ControlInfo
            .ControlProperties[ControlInfoPropertyNames.ShowHeaderLine]!
            .NotNull()
            .Value
            .NotNull();

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The gap is 4 DIPs scaled to the current display, for example 8 pixels at 200%
            // scaling.
            int padding = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);
            Size clientSize = this.ClientSize;

            header.SetBounds(
                0,
                0,
                clientSize.Width,
                header.GetPreferredSize(new Size(clientSize.Width, 0)).Height);

            linkLabel.Location = new Point(
                0,
                header.Bottom + padding);
            linkLabel.Size = linkLabel.GetPreferredSize(clientSize.Width, 1);

            // Only the height changes, ending at the link's bottom edge; the width given by the
            // parent is kept.
            ClientSize = new Size(clientSize.Width, linkLabel.Bottom);

            base.OnLayout(levent);
        }

        private void OnLinkLabelLinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            Uri? uri = this.Property.Value;

            if (uri != null)
            {
                string scheme;

                try
                {
                    // Uri.Scheme throws InvalidOperationException for a relative Uri, and then the
                    // click does nothing.
                    scheme = uri.Scheme;
                }
                catch (InvalidOperationException)
                {
                    return;
                }

                // Schemes are compared case-insensitively, so "HTTPS" also matches, while mailto
                // or file links are ignored.
                if (string.Equals(scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                {
                    ShellUtil.LaunchUrl(null, uri.ToString());
                }
            }
        }

        protected override void OnDisplayNameChanged()
        {
            this.header.Text = this.DisplayName;
            base.OnDisplayNameChanged();
        }

        protected override void OnDescriptionChanged()
        {
            UpdateLinkLabelText();
            base.OnDescriptionChanged();
        }

        /// <summary>
        /// Both controls follow the read-only flag, so a read-only property's link is disabled.
        /// </summary>
        protected override void OnPropertyReadOnlyChanged()
        {
            header.Enabled = !Property.ReadOnly;
            linkLabel.Enabled = !Property.ReadOnly;
        }

        protected override bool OnFirstSelect()
        {
            this.linkLabel.Select();
            return true;
        }

        protected override void OnPropertyValueChanged()
        {
            UpdateLinkLabelText();
            UpdateToolTipText();
        }

        /// <summary>
        /// A non-empty description replaces the Uri as the visible text, which is why both
        /// description and value changes call this.
        /// </summary>
        private void UpdateLinkLabelText()
        {
            if (!string.IsNullOrEmpty(this.Description))
            {
                this.linkLabel.Text = this.Description;
            }
            else
            {
                this.linkLabel.Text = Property.Value?.ToString() ?? "«null»";
            }
        }

        private void UpdateToolTipText()
        {
            // The tool tip always shows the Uri itself, so it stays visible when a description
            // covers the link text.
            this.toolTip.SetToolTip(this.linkLabel, Property.Value?.ToString() ?? "«null»");
        }
    }
}
