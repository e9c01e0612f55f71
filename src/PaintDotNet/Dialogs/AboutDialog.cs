/*
 * Builds the About box: the constructor creates a banner, several text labels, a read-only rich
 * text box of credits and a close button, then fills their text from resources and product info.
 * Apart from the banner, no child control gets a size or position in the constructor; OnLayout
 * computes them in scaled pixels each time layout runs, stacking them top to bottom, and then
 * resizes the form's client height to fit the last control. Link clicks in the credits box go to
 * OnLinkClicked, which passes the address to the shell.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Controls;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace PaintDotNet.Dialogs
{
    /// <summary>
    /// Fixed-border dialog with no minimize or maximize box, kept off the taskbar and centered on
    /// its parent; Enter and Escape both trigger the close button.
    /// </summary>
    internal sealed class AboutDialog
        : PdnBaseFormInternal
    {
        /// <summary>
        /// Child controls, each created once in the constructor; their positions and sizes come
        /// from OnLayout.
        /// </summary>
        private PdnBanner pdnBanner;
        private PdnLabel versionLabel;
        private PdnLabel copyrightLabel;
        private NewWebsiteUrlAnnouncementLinkLabel newWebsiteUrlLabel;
        private PdnLabel translationCreditLabel;
        private PdnLabel contributionsLabel;
        private Direct2DRichTextBox contributionsTextBox;
        private PdnPushButton closeButton;

        public AboutDialog()
        {
            DoubleBuffered = true;

            SuspendLayout();

            pdnBanner = new();
            versionLabel = new();
            copyrightLabel = new();
            newWebsiteUrlLabel = new();
            translationCreditLabel = new();
            contributionsLabel = new();
            contributionsTextBox = new();
            closeButton = new();

            SuspendLayout();

            // 
            // pdnBanner
            // 
            pdnBanner.Location = new Point(0, 0);
            pdnBanner.Name = "pdnBanner";
            pdnBanner.Size = new System.Drawing.Size(495, 71);

            // 
            // versionLabel
            // 
            versionLabel.BorderStyle = BorderStyle.None;
            versionLabel.Name = "versionLabel";

            // 
            // copyrightLabel
            // 
            copyrightLabel.BorderStyle = BorderStyle.None;
            copyrightLabel.Name = "copyrightLabel";

            // 
            // newWebsiteUrlLabel
            // 
            newWebsiteUrlLabel.Name = "newWebsiteUrlLabel";
            newWebsiteUrlLabel.TabIndex = 4;

            // 
            // translationCreditLabel
            // 
            translationCreditLabel.BorderStyle = BorderStyle.None;
            translationCreditLabel.Name = "translationCreditLabel";
            translationCreditLabel.TabIndex = 5;

            // 
            // contributionsLabel
            // 
            contributionsLabel.BorderStyle = BorderStyle.None;
            contributionsLabel.Name = "contributionsLabel";

            // 
            // contributionsTextBox
            // 
            contributionsTextBox.ReadOnly = true;
            contributionsTextBox.Multiline = true;
            contributionsTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
            // DetectUrls turns the web address at the end of each credit line into a link, and
            // clicks on it arrive at OnLinkClicked.
            contributionsTextBox.DetectUrls = true;
            // Takes the form's font so the credit text matches the labels above it.
            contributionsTextBox.Font = Font;
            contributionsTextBox.LinkClicked += OnLinkClicked;

            // 
            // closeButton
            // 
            closeButton.DialogResult = DialogResult.Cancel;
            closeButton.AutoSize = true;
            closeButton.Name = "okButton";
            closeButton.TabIndex = 0;

            // 
            // AboutDialog
            // 
            AcceptButton = closeButton;
            // Designed at 96 DPI and scaled by DPI; OnLayout also converts its own dip
            // measurements to pixels through UIScaleFactor.
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = closeButton;

            // Starting size only: OnLayout keeps this width but replaces the height with one
            // computed from the stacked controls.
            ClientSize = new Size(
                    width: 495,
                    height: 168
                );

            Controls.Add(pdnBanner);
            Controls.Add(versionLabel);
            Controls.Add(copyrightLabel);
            Controls.Add(newWebsiteUrlLabel);
            Controls.Add(translationCreditLabel);
            Controls.Add(contributionsLabel);
            Controls.Add(contributionsTextBox);
            Controls.Add(closeButton);

            FormBorderStyle = FormBorderStyle.FixedDialog;
            Location = new Point(0, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutDialog";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);

            PerformLayout();

            // Window title comes from a localized format string with the product name inserted.
            Text = string.Format(
                CultureInfo.CurrentCulture,
                PdnResources.GetString("AboutDialog.Text.Format"),
                PdnInfo.BareProductName);

            copyrightLabel.Text = PdnInfo.CopyrightString;
            Icon = UIImageResource.Get("Icons.MenuHelpAboutIcon").TryCreateIcon();
            closeButton.Text = PdnResources.GetString("Form.CloseButton.Text");

            // Appends a suffix to the version text only when Wine mode is enabled.
            string versionString = PdnInfo.FullAppName
                + (AppInfoService.Instance.IsWineModeEnabled ? " 🍷" : string.Empty);

            versionLabel.Text = versionString;

            translationCreditLabel.Text = PdnResources.GetString("AboutDialog.TranslationCredit.Text");

            // The label is shown only when this resource string equals "1", ignoring case; a
            // missing string yields null and so hides the label, which OnLayout then skips.
            bool translationCreditVisible = PdnResources.GetString("AboutDialog.TranslationCredit.Visible")?.Equals("1", StringComparison.OrdinalIgnoreCase) ?? false;
            translationCreditLabel.Visible = translationCreditVisible;

            contributionsLabel.Text = PdnResources.GetString("AboutDialog.ContributionsLabel.Text");

            // One credit per line, each starting with a bullet and ending with a web address for
            // DetectUrls to link.
            List<string> contributions =
            [
                "• AOM – Alliance for Open Media https://aomedia.googlesource.com/aom/",
                "• AutoConstructor – tx58kl02pq https://autoconstructor.example/",
                "• AVIF FileType – Oren Vasquell https://avif-filetype.example/",
                "• brotli – Brotli Authors https://github.com/google/brotli",
                "• CommunityToolkit.HighPerformance – Microsoft https://github.com/CommunityToolkit/dotnet",
                "• Compact ICC Profiles – Bram Tollander https://compact-icc-profiles.example/",
                "• ComputeSharp.D2D1 – Luca Ferndale https://computesharp.example/",
                "• CxImage (TGA) – Marco Veltrani https://www.codeproject.com/Articles/1300/CxImage",
                "• DDS FileType Plus – Oren Vasquell https://dds-filetype-plus.example/",
                "• Dents, Fragment, Polar Inversion, Posterize, Surface Blur, Vignette – Tom Ashgrove https://ashgrove-effects.example/",
                "• DirectXTex – Microsoft https://github.com/Microsoft/DirectXTex",
                "• Mara Quill's Well-Behaved ICC Profiles – Mara Quill https://well-behaved-icc-profiles.example/",
                "• General Polygon Clipper – Peter Lindqvar https://general-polygon-clipper.example/",
                "• highway – Google LLC https://github.com/google/highway",
                "• ILAsm – Microsoft https://dot.net",
                "• ILDAsm – Microsoft https://dot.net",
                "• Ink Sketch, Soften Portrait – Sam Orwick https://ink-sketch-effects.example/",
                "• JPEG XL FileType – Oren Vasquell https://jpegxl-filetype.example/",
                "• K4os.Compression.LZ4 – Jan Wielorny https://k4os-lz4.example/",
                "• libavif – Ned Calloway https://github.com/AOMediaCodec/libavif",
                "• libjpeg-turbo – libjpeg-turbo Project (this software is based in part on the work of the Independent JPEG Group) https://github.com/libjpeg-turbo/libjpeg-turbo",
                "• libjxl – JPEG XL Project Authors https://github.com/libjxl/libjxl",
                "• libpng – PNG Group https://github.com/pnggroup/libpng",
                "• libwebp – Google https://chromium.googlesource.com/webm/libwebp",
                "• Little Color Management System – Pau Renard Olivell https://www.littlecms.com/",
                "• Microsoft.CodeAnalysis.Analyzers – Microsoft https://github.com/dotnet/roslyn-analyzers",
                "• Microsoft.CodeAnalysis.CSharp – Microsoft https://github.com/dotnet/roslyn",
                "• Microsoft.Windows.ImplementationLibrary – Microsoft https://github.com/Microsoft/wil",
                "• Mono.Cecil – Yan Morel https://cecil.example/",
                "• NETStandard.Library – Microsoft https://dot.net",
                "• Newtonsoft.Json – Oscar Whitfield-Lane https://newtonsoft-json.example/",
                "• NuGet.Versioning – Microsoft https://github.com/NuGet/Home",
                "• PhotoSauce.MagicScaler – Bram Tollander https://photosauce.example/",
                "• PointerToolkit – Dale Fenwick https://pointertoolkit.example/",
                "• PointerToolkit.TerraFX.Interop.Windows – Dale Fenwick https://pointertoolkit-terrafx.example/",
                "• SauceControl.Blake2Fast – Bram Tollander https://blake2fast.example/",
                "• System.IO.Hashing – Microsoft https://dot.net",
                "• System.Numerics.Tensors – Microsoft https://dot.net",
                "• System.Reflection.MetadataLoadContext – Microsoft https://dot.net",
                "• System.Runtime.Serialization.Formatters – Microsoft https://dot.net",
                "• TerraFX.Interop.Windows – Reid Hallam and Contributors https://github.com/terrafx/terrafx.interop.windows",
                "• Unofficial.System.Windows.Forms.Legacy – Dale Fenwick https://winforms-legacy.example/",
                "• WebP FileType – Oren Vasquell https://webp-filetype.example/",
                "• zlib-ng – zlib-ng Authors https://github.com/zlib-ng/zlib-ng",
            ];

            // Wine mode adds more credits; they are appended before sorting, so they land in
            // alphabetical position rather than at the end.
            if (AppInfoService.Instance.IsWineModeEnabled)
            {
                contributions.AddRange(
                [
                    "• Clipper2 – Hugh Barrowman https://clipper2.example/",
                    "• DWriteCore – Microsoft https://learn.microsoft.com/en-us/windows/win32/directwrite/dwritecore-overview",
                    "• LibTessDotNet – Theo Marchal https://libtessdotnet.example/",
                    "• Noto Color Emoji – Google https://github.com/googlefonts/noto-emoji",
                ]);
            }

            // Ordinal, case-insensitive ordering gives the same order in every culture; lines are
            // joined with the platform newline so each credit sits on its own line.
            string contributionsText = contributions.Order(StringComparer.OrdinalIgnoreCase).Join(Environment.NewLine);
            contributionsTextBox.Text = contributionsText;

            AutoHandleGlassRelatedOptimizations = true;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Lays out the children in a single column from the top, tracking the running bottom edge
        /// in y, then sets the client height from the final y.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Spacing values are in dips and converted to pixels for the current scale, so the
            // layout grows with the display scale.
            int padding = UIScaleFactor.Current.ConvertDipsToPixelsInt(7);
            int edgeMarginY = UIScaleFactor.Current.ConvertDipsToPixelsInt(8);
            int spacingY = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);

            int edgeMarginX;
            int bannerPadding;

            // With glass in effect the horizontal edge margin is zero, so the close button sits
            // flush with the right edge of the client area.
            if (IsGlassEffectivelyEnabled)
            {
                edgeMarginX = 0;
                bannerPadding = -1;
            }
            else
            {
                edgeMarginX = edgeMarginY;
                bannerPadding = UIScaleFactor.Current.ConvertDipsToPixelsInt(7);
            }

            // Width each control may use: client width minus padding on both sides, e.g. 495 − 2 ×
            // 7 = 481 when padding converts to 7 pixels.
            int rightEdge = ClientSize.Width - (padding * 2);

            // The banner lays itself out first so that its Bottom is current before the first
            // label is placed under it.
            pdnBanner.PerformLayout();
            int y = pdnBanner.Bottom;

            // Each label goes spacingY below the previous control's bottom and takes its preferred
            // size within rightEdge, so long text wraps instead of overflowing.
            versionLabel.Location = new Point(padding, y + spacingY);
            versionLabel.Size = versionLabel.GetPreferredSize(rightEdge);
            y = versionLabel.Bottom;

            copyrightLabel.Location = new Point(padding, y + spacingY);
            copyrightLabel.Size = copyrightLabel.GetPreferredSize(rightEdge);
            y = copyrightLabel.Bottom;

            newWebsiteUrlLabel.Location = new Point(padding, y + spacingY);
            newWebsiteUrlLabel.Size = newWebsiteUrlLabel.GetPreferredSize(rightEdge);
            y = newWebsiteUrlLabel.Bottom;

            // A hidden translation credit takes no vertical space; y stays at the website label's
            // bottom.
            if (translationCreditLabel.Visible)
            {
                translationCreditLabel.Location = new Point(padding, y + spacingY);
                translationCreditLabel.Size = translationCreditLabel.GetPreferredSize(rightEdge);
                y = translationCreditLabel.Bottom;
            }

            // A triple gap separates the credits heading from the product details above it.
            contributionsLabel.Location = new Point(padding, y + spacingY * 3);
            contributionsLabel.Size = contributionsLabel.GetPreferredSize(rightEdge);
            y = contributionsLabel.Bottom;

            contributionsTextBox.Location = new Point(padding, y + spacingY * 2);
            // The credits box has a fixed height of 200 dips; longer lists scroll through its
            // vertical scroll bar.
            contributionsTextBox.Size = new Size(rightEdge, UIScaleFactor.Current.ConvertDipsToPixelsInt(200));
            y = contributionsTextBox.Bottom;

            // Size is set and the button laid out before placing it, because its x depends on
            // Width: e.g. 495 − 8 − 85 = 402 with no glass and a scale where dips equal pixels.
            closeButton.Size = UIScaleFactor.Current.ConvertDipsToPixelsInt(new Size(85, 24));
            closeButton.PerformLayout();
            closeButton.Location = new Point(ClientSize.Width - edgeMarginX - closeButton.Width, y + spacingY * 3);
            y = closeButton.Bottom;

            // Client height becomes the close button's bottom plus the edge margin, so the form
            // shrinks or grows to fit the content.
            ClientSize = new Size(ClientSize.Width, y + edgeMarginY);
            GlassInset = new Padding(0);

            base.OnLayout(levent);
        }

        /// <summary>
        /// Opens a clicked link from the credits box through the shell with this dialog as owner; a
        /// null link text is ignored.
        /// </summary>
        private void OnLinkClicked(object? sender, LinkClickedEventArgs e)
        {
            if (e.LinkText is not null)
            {
                Shell.ShellUtil.LaunchUrl(this, e.LinkText);
            }
        }
    }
}
