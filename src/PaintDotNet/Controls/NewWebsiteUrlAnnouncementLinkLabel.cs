/*
 * Builds a link label from a localized format string whose link part is marked with "<a>" and
 * "</a>": the constructor strips the markers, marks the enclosed text as a clickable link that
 * opens the site, and adds a tooltip showing the full URL, which Dispose frees.
 */
using PaintDotNet.Shell;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// Always shows a label styled as a link for the new domain!
    /// </summary>
    internal sealed class NewWebsiteUrlAnnouncementLinkLabel
        : PdnLinkLabel
    {
        private const string linkStart = "<a>";
        private const string linkEnd = "</a>";

        public NewWebsiteUrlAnnouncementLinkLabel()
        {
            string localized = string.Format(Resources.PdnResources.GetString("NewWebsiteUrlAnnouncementLinkLabel.Text.Format"), "www.photo-editor.example");

            int start = localized.IndexOf(linkStart);
            int end = localized.IndexOf(linkEnd);

            // Only the first of each marker is found, so a missing or reversed pair falls to the
            // else branch.
            if (start >= 0 && end > start)
            {
                string linkText = localized.Substring(start + linkStart.Length, end - start - linkStart.Length);
                string plainText = localized.Substring(0, start) + linkText + localized.Substring(end + linkEnd.Length);

                this.Text = plainText;
                // For "Visit <a>site</a> now", start is 6 and end is 13, so the link covers "site"
                // at 6 with length 13-6-3 = 4.
                this.Links.Add(new LinkLabel.Link(start, end - start - linkStart.Length, linkText));

                this.LinkClicked += OnLinkClicked;
            }
            else
            {
                // Without a usable marker pair, no link or click handler is added.
                this.Text = localized.Replace(linkStart, string.Empty, StringComparison.Ordinal).Replace(linkEnd, string.Empty, StringComparison.Ordinal);
            }

            this.toolTip = new ToolTip();
            this.toolTip.SetToolTip(this, "https://www.photo-editor.example");
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.toolTip, disposing);

            base.Dispose(disposing);
        }

        private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShellUtil.LaunchUrl(this, "https://www.photo-editor.example");
        }

        private ToolTip? toolTip;
    }
}
