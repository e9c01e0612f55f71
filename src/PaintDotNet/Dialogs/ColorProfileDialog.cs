/*
 * Builds and lays out a modal dialog that shows an image's current color profile and lets the user
 * pick a different one from a drop-down, import one from an .icc or .icm file, or export the
 * selected one. The owner fills ColorProfileChoices, CurrentColorProfile and optionally
 * SelectedColorProfile before showing the dialog, then reads the custom DialogResult and
 * SelectedColorProfile afterwards. Each drop-down entry is a ColorProfileChoice wrapper whose
 * value equality lets fresh wrappers match existing items. Assign and Convert are enabled only
 * while the selected profile differs from the current one, and each closes the dialog with its own
 * pair of result codes.
 */
using Microsoft.Win32.SafeHandles;
using PaintDotNet.Controls;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.IndirectUI;
using PaintDotNet.Resources;
using PaintDotNet.Shell;
using PaintDotNet.SystemLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PaintDotNet.Dialogs
{
    internal sealed partial class ColorProfileDialog
        : PdnBaseFormInternal
    {
        /// <summary>
        /// Not readonly because Dispose frees it by reference and clears the field.
        /// </summary>
        private ToolTip toolTip;
        private readonly PdnLabel currentProfileLabel;
        private readonly PdnLabel currentProfileNameLabel;
        private readonly PdnLabel newProfileLabel;
        private readonly PdnDropDownList profilesDropDownList;
        private readonly PdnPushButton importButton;
        private readonly PdnPushButton exportButton;
        private readonly PdnPushButton convertButton;
        private readonly PdnPushButton assignButton;
        private readonly PdnPushButton cancelButton;
        private IColorProfile? currentColorProfile;

        public ColorProfileDialog()
        {
            this.Icon = UIImageResource.Get("Icons.MenuImageColorProfileIcon").TryCreateIcon();
            this.Text = PdnResources.GetString("ColorProfileDialog.Text");
            // Starts empty so the ColorProfileChoices getter returns an empty list, not null,
            // before the owner sets it.
            this.colorProfileChoices = Array.Empty<IColorProfile>();

            this.toolTip = new ToolTip();

            this.currentProfileLabel = new PdnLabel();
            this.currentProfileNameLabel = new PdnLabel();
            this.newProfileLabel = new PdnLabel();
            this.profilesDropDownList = new PdnDropDownList();
            // Hooked up before any items exist, so every later selection change (including ones
            // made in code by the property setters) refreshes the Assign/Convert enabled state.
            this.profilesDropDownList.SelectedIndexChanged += OnProfilesDropDownListSelectedIndexChanged;
            this.importButton = new PdnPushButton();
            this.importButton.Click += OnImportButtonClick;
            this.exportButton = new PdnPushButton();
            this.exportButton.Click += OnExportButtonClick;
            this.convertButton = new PdnPushButton();
            this.convertButton.Click += OnConvertButtonClick;
            this.assignButton = new PdnPushButton();
            this.assignButton.Click += OnAssignButtonClick;
            this.cancelButton = new PdnPushButton();

            // Layout is suspended while controls are added; ResumeLayout(false) then resumes
            // without forcing an immediate layout pass, leaving OnLayout to position everything
            // later.
            this.SuspendLayout();
            this.Controls.AddRange([
                this.currentProfileLabel,
                this.currentProfileNameLabel,
                this.newProfileLabel,
                this.profilesDropDownList,
                this.importButton,
                this.exportButton,
                this.convertButton,
                this.assignButton,
                this.cancelButton,
            ]);

            this.AutoHandleGlassRelatedOptimizations = true;
            // Makes the Escape key act on the cancel button, which has no Click handler of its
            // own.
            this.CancelButton = this.cancelButton;
            this.ControlBox = true;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;

            this.ResumeLayout(false);

            this.currentProfileLabel.Text = PdnResources.GetString("ColorProfileDialog.CurrentProfileLabel.Text");
            this.newProfileLabel.Text = PdnResources.GetString("ColorProfileDialog.NewProfileLabel.Text");

            this.importButton.Image = UIImageResource.Get("Icons.MenuFileOpenIcon").ScaledImage;
            this.toolTip.SetToolTip(this.importButton, PdnResources.GetString("ColorProfileDialog.ImportButton.ToolTipText"));
            this.exportButton.Image = UIImageResource.Get("Icons.MenuFileSaveIcon").ScaledImage;
            this.toolTip.SetToolTip(this.exportButton, PdnResources.GetString("ColorProfileDialog.ExportButton.ToolTipText"));
            this.convertButton.Text = PdnResources.GetString("ColorProfileDialog.ConvertButton.Text");
            this.assignButton.Text = PdnResources.GetString("ColorProfileDialog.AssignButton.Text");
            this.cancelButton.Text = PdnResources.GetString("Form.CancelButton.Text");

            ControlToolTipThemingHelper.Initialize(this, this.toolTip);
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the tooltip before the base form disposes the child controls.
            DisposableUtil.Free(ref this.toolTip, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hides Form.DialogResult; only the Assign and Convert handlers set it, so after a cancel
        /// it keeps its default value, None.
        /// </summary>
        public ColorProfileDialogResult DialogResult { get; private set; }

        private IColorProfile[] colorProfileChoices;
        public IReadOnlyList<IColorProfile> ColorProfileChoices
        {
            get => this.colorProfileChoices;
            set
            {
                this.VerifyAccess();

                // Copies the incoming list, so later changes to the caller's collection do not
                // alter the stored choices; duplicates are kept here even though the drop-down
                // removes them below.
                this.colorProfileChoices = [.. value];

                // Captured before Clear so the user's selection can be restored if the same choice
                // is still offered.
                object? oldSelectedItem = this.profilesDropDownList.SelectedItem;

                // BeginUpdate/EndUpdate batch the clear and refill so the list is not redrawn once
                // per item.
                this.profilesDropDownList.BeginUpdate();
                {
                    this.profilesDropDownList.Items.Clear();

                    // Distinct uses the profiles' own equality, so a profile passed twice yields
                    // one entry.
                    ColorProfileChoice[] newItems = this.colorProfileChoices
                        .Distinct()
                        .Select(cp => new ColorProfileChoice(cp))
                        .ToArray();

                    this.profilesDropDownList.Items.AddRange(newItems);

                    // Items.Contains compares by ColorProfileChoice equality, so a newly built
                    // wrapper for the same profile and display name counts as the old selection; a
                    // null old selection is simply reassigned as null.
                    if (oldSelectedItem is null || this.profilesDropDownList.Items.Contains(oldSelectedItem))
                    {
                        this.profilesDropDownList.SelectedItem = oldSelectedItem;
                    }
                    else if (this.profilesDropDownList.Items.Count > 0)
                    {
                        // When the old selection is gone, the first entry is selected instead;
                        // with zero items the selection is left untouched.
                        this.profilesDropDownList.SelectedItem = this.profilesDropDownList.Items[0];
                    }
                }
                this.profilesDropDownList.EndUpdate();
            }
        }

        public IColorProfile? CurrentColorProfile
        {
            get => currentColorProfile;
            set
            {
                this.currentColorProfile = value;
                // Only the label changes here; the Assign/Convert enabled state is recomputed on
                // the next selection change, not by this setter.
                this.currentProfileNameLabel.Text = this.currentColorProfile is null ? string.Empty : new ColorProfileChoice(this.currentColorProfile).DisplayName;
            }
        }

        public IColorProfile? SelectedColorProfile
        {
            get => (this.profilesDropDownList.SelectedItem as ColorProfileChoice)?.Profile;
            // Works by value equality: the new wrapper is matched against existing items, so a
            // profile that is not among the choices produces no matching item.
            set => this.profilesDropDownList.SelectedItem = value is null ? null : new ColorProfileChoice(value);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // All spacing is given in DIPs and converted for the current UI scale, e.g. 8 DIPs
            // becomes 12 pixels at 150%.
            int upperPaddingHeight = UIScaleFactor.Current.ConvertDipsToPixelsInt(8);
            int controlVerticalMargin = UIScaleFactor.Current.ConvertDipsToPixelsInt(6);
            int controlHorizontalMargin = UIScaleFactor.Current.ConvertDipsToPixelsInt(8);
            SizeInt32 buttonSizeDefault = UIScaleFactor.Current.ConvertDipsToPixelsInt(new SizeDouble(85, 24));
            SizeInt32 squareButtonSize = UIScaleFactor.Current.ConvertDipsToPixelsInt(new SizeDouble(23, 23));

            // Layout the label controls
            {
                int topPos = upperPaddingHeight;
                SizeInt32 currentProfileLabelSize = this.currentProfileLabel.GetPreferredSize();
                SizeInt32 newProfileLabelSize = this.newProfileLabel.GetPreferredSize();
                SizeInt32 labelsColumnSize = new SizeInt32(Math.Max(currentProfileLabelSize.Width, newProfileLabelSize.Width), currentProfileLabelSize.Height);
                SizeInt32 labelsRowSize = new SizeInt32(Math.Max(newProfileLabelSize.Width, currentProfileLabelSize.Width), newProfileLabelSize.Height);

                int maxProfilesWidth = this.profilesDropDownList.GetMaxWidthOfComboBoxItems();
                SizeInt32 profilesPrefSize = this.profilesDropDownList.GetPreferredSize();
                // The picklist width is clamped to 200–300 DIPs, i.e. 300–450 pixels at 150%, so
                // very long or very short profile names cannot make the dialog too wide or too
                // narrow.
                SizeInt32 profilePicklistSize = new SizeInt32(Math.Clamp(profilesPrefSize.Width, UIScaleFactor.Current.ConvertDipsToPixelsInt(200), UIScaleFactor.Current.ConvertDipsToPixelsInt(300)), profilesPrefSize.Height);

                // The current profile name is measured against the picklist width, so both columns
                // line up in width.
                SizeInt32 currentProfileNameLabelSize = this.currentProfileNameLabel.GetPreferredSize(profilePicklistSize.Width);

                SizeInt32 importButtonSize1 = this.importButton.GetPreferredSize();
                // Icon buttons are at least 23×23 DIPs, growing only if their preferred size is
                // larger.
                SizeInt32 importButtonSize = new SizeInt32(Math.Max(importButtonSize1.Width, squareButtonSize.Width), Math.Max(importButtonSize1.Height, squareButtonSize.Height));

                SizeInt32 exportButtonSize1 = this.exportButton.GetPreferredSize();
                SizeInt32 exportButtonSize = new SizeInt32(Math.Max(exportButtonSize1.Width, squareButtonSize.Width), Math.Max(exportButtonSize1.Height, squareButtonSize.Height));

                // Height of the second row: the tallest of the label, picklist and two icon
                // buttons; each control in that row is centered within it.
                int maybeMaxProfilePicklistBottom = MathUtil.Max(
                    labelsRowSize.Height,
                    profilePicklistSize.Height,
                    importButtonSize.Height,
                    exportButtonSize.Height);

                this.currentProfileLabel.Location = new Point2Int32(controlHorizontalMargin, topPos);
                this.currentProfileLabel.Size = labelsColumnSize;

                this.currentProfileNameLabel.Location = new Point2Int32(this.currentProfileLabel.Right + controlHorizontalMargin, topPos);
                this.currentProfileNameLabel.Size = currentProfileNameLabelSize;

                topPos += Math.Max(this.currentProfileLabel.Bottom, this.currentProfileNameLabel.Bottom) + controlVerticalMargin / 2;

                // Vertical centering: a 24-pixel row with a 21-pixel control gives an offset of
                // (24 − 21) / 2 = 1 pixel, using integer division.
                this.newProfileLabel.Location = new Point2Int32(controlHorizontalMargin, topPos + (maybeMaxProfilePicklistBottom - labelsRowSize.Height) / 2);
                this.newProfileLabel.Size = labelsRowSize;

                this.profilesDropDownList.Location = new Point2Int32(this.newProfileLabel.Right + controlHorizontalMargin, topPos + (maybeMaxProfilePicklistBottom - profilePicklistSize.Height) / 2);
                this.profilesDropDownList.Size = profilePicklistSize;
                // The closed picklist keeps its clamped width, but its open list is made as wide
                // as the widest item so long names show in full.
                this.profilesDropDownList.DropDownWidth = maxProfilesWidth;

                this.importButton.Location = new Point2Int32(this.profilesDropDownList.Right + controlHorizontalMargin, topPos + (maybeMaxProfilePicklistBottom - importButtonSize.Height) / 2);
                this.importButton.Size = importButtonSize;

                this.exportButton.Location = new Point2Int32(this.importButton.Right + controlHorizontalMargin, topPos + (maybeMaxProfilePicklistBottom - exportButtonSize.Height) / 2);
                this.exportButton.Size = exportButtonSize;

                topPos += maybeMaxProfilePicklistBottom + controlVerticalMargin * 2;

                // Layout the button controls
                {
                    SizeInt32 cancelButtonSize1 = this.cancelButton.GetPreferredSize();
                    SizeInt32 cancelButtonSize = new SizeInt32(Math.Max(cancelButtonSize1.Width, buttonSizeDefault.Width), Math.Max(cancelButtonSize1.Height, buttonSizeDefault.Height));

                    SizeInt32 assignButtonSize1 = this.assignButton.GetPreferredSize();
                    SizeInt32 assignButtonSize = new SizeInt32(Math.Max(assignButtonSize1.Width, buttonSizeDefault.Width), Math.Max(assignButtonSize1.Height, buttonSizeDefault.Height));

                    SizeInt32 convertButtonSize1 = this.convertButton.GetPreferredSize();
                    SizeInt32 convertButtonSize = new SizeInt32(Math.Max(convertButtonSize1.Width, buttonSizeDefault.Width), Math.Max(convertButtonSize1.Height, buttonSizeDefault.Height));

                    // The form width comes from the right edge of the export button, with a floor
                    // of 300 DIPs plus margins; e.g. at 100% scale with margin 8 and
                    // exportButton.Right 420, this gives 412, then a form width of 8 + 412 + 8 =
                    // 428.
                    int rightPos = this.exportButton.Right - controlHorizontalMargin;
                    int maxButtonsHeight = Math.Max(UIScaleFactor.Current.ConvertDipsToPixelsInt(300), rightPos);
                    int formWidth = controlHorizontalMargin + maxButtonsHeight + controlHorizontalMargin;

                    this.cancelButton.Size = cancelButtonSize;
                    // Buttons are placed right to left: Cancel against the right margin, then
                    // Assign, then Convert; continuing the example with an 85-pixel Cancel, it
                    // starts at 428 − 8 − 85 = 335.
                    this.cancelButton.Location = new Point2Int32(formWidth - controlHorizontalMargin - cancelButtonSize.Width, topPos);

                    this.assignButton.Size = assignButtonSize;
                    this.assignButton.Location = new Point2Int32(this.cancelButton.Left - controlHorizontalMargin - assignButtonSize.Width, topPos);

                    this.convertButton.Size = convertButtonSize;
                    this.convertButton.Location = new Point2Int32(this.assignButton.Left - controlHorizontalMargin - convertButtonSize.Width, topPos);

                    // The client height ends one top-padding amount below the button row, matching
                    // the padding above the first row.
                    this.ClientSize = new SizeInt32(
                        formWidth,
                        this.cancelButton.Bottom + upperPaddingHeight);
                }
            }

            // The base layout runs only after every control has been given its size and position.
            base.OnLayout(levent);
        }

        private void OnImportButtonClick(object? sender, EventArgs e)
        {
            using IFileOpenDialog fileDialog = CommonDialogs.CreateFileOpenDialog();
            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;

            string filter =
                new FileDialogFilterBuilder().AddEntry(
                        new FileDialogFilterEntry(
                            PdnResources.GetString("ColorProfileDialog.FileDialog.ColorProfileFilterEntry.Description"),
                            [".icc", ".icm"]))
                    .Build()
                    .Text;

            fileDialog.Filter = filter;
            // A single filter entry covers both .icc and .icm extensions.
            fileDialog.FilterIndex = 0;

            if (FileDialogUtil.ShowFileDialog(this, fileDialog, true, true) == System.Windows.Forms.DialogResult.OK)
            {
                if (fileDialog.FileNames.Length > 0)
                {
                    string fileName = fileDialog.FileNames[0];
                    // Built before the file is read, and only applied below if the import
                    // succeeds, so a failed import leaves the choices unchanged.
                    List<IColorProfile> newChoices = [.. this.ColorProfileChoices];
                    IColorProfile? importedProfile;

                    try
                    {
                        byte[] bytes = File.ReadAllBytes(fileName);
                        importedProfile = ColorProfile.Create(bytes);

                        // A profile whose flags carry none of the AnyMask bits is rejected by
                        // throwing, which routes it through the same error dialog as an unreadable
                        // file.
                        if (!importedProfile.Flags.HasFlag(ColorProfileFlags.AnyMask))
                        {
                            throw new FileFormatException();
                        }

                        newChoices.Add(importedProfile);
                    }
                    catch (Exception ex)
                    {
                        importedProfile = null;

                        // Critical exceptions other than out-of-memory are rethrown; all others,
                        // including out-of-memory from a huge file, are reported to the user and
                        // the dialog stays open.
                        if (ExceptionUtil.IsCriticalNonOomException(ex))
                        {
                            throw;
                        }

                        ExceptionDialog.ShowErrorDialog(this, ex);
                    }

                    if (importedProfile is not null)
                    {
                        // Replacing the choices re-runs Distinct, so importing a profile equal to
                        // an existing one adds no new entry, and the following selection then
                        // picks the existing entry.
                        this.ColorProfileChoices = newChoices;
                        this.SelectedColorProfile = importedProfile;
                    }

                    // A relayout is needed because a new entry can change the drop-down's
                    // preferred and open-list widths.
                    this.PerformLayout();
                }
            }
        }

        private void OnExportButtonClick(object? sender, EventArgs e)
        {
            // With nothing selected there is nothing to export, so the dialog is not shown.
            if (this.SelectedColorProfile is not { } selectedColorProfile)
            {
                return;
            }

            using IFileSaveDialog fileDialog = CommonDialogs.CreateFileSaveDialog();
            fileDialog.CheckPathExists = true;

            string filter =
                new FileDialogFilterBuilder().AddEntry(
                        new FileDialogFilterEntry(
                            PdnResources.GetString("ColorProfileDialog.FileDialog.ColorProfileFilterEntry.Description"),
                            [".icc", ".icm"]))
                    .Build()
                    .Text;

            fileDialog.Filter = filter;
            fileDialog.FilterIndex = 0;

            // The suggested name comes from the profile's description, with invalid file name
            // characters replaced, e.g. "A/B" becomes "A_B.icc".
            string fileName = SanitizeFileName($"{selectedColorProfile.Description}.icc");
            fileDialog.FileName = fileName;

            if (FileDialogUtil.ShowFileDialog(this, fileDialog, true, true) == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // The profile bytes are copied into an array because File.WriteAllBytes takes
                    // a byte array.
                    File.WriteAllBytes(fileDialog.FileName, selectedColorProfile.ProfileBytes.ToArray());
                }
                catch (Exception ex)
                {
                    if (ExceptionUtil.IsCriticalNonOomException(ex))
                    {
                        throw;
                    }

                    ExceptionDialog.ShowErrorDialog(this, ex);
                }
            }
        }

        /// <summary>
        /// Replaces each character that the platform forbids in file names with an underscore, one
        /// for one, so the output has the same length as the input.
        /// </summary>
        private static string SanitizeFileName(string fileName)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            StringBuilder sb = new StringBuilder(fileName.Length);

            for (int i = 0; i < fileName.Length; ++i)
            {
                if (invalidChars.Contains(fileName[i]))
                {
                    sb.Append('_');
                }
                else
                {
                    sb.Append(fileName[i]);
                }
            }

            return sb.ToString();
        }

        private void OnAssignButtonClick(object? sender, EventArgs e)
        {
            // The custom result records which action was chosen; the base result is what
            // ShowDialog returns, OK for Assign and Continue for Convert, so callers can tell them
            // apart either way.
            this.DialogResult = ColorProfileDialogResult.Assign;
            base.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void OnConvertButtonClick(object? sender, EventArgs e)
        {
            this.DialogResult = ColorProfileDialogResult.Convert;
            base.DialogResult = System.Windows.Forms.DialogResult.Continue;
            Close();
        }

        private void OnProfilesDropDownListSelectedIndexChanged(object? sender, EventArgs e)
        {
            // Assign and Convert stay disabled when the list is empty, when no choice is selected,
            // or when the selected profile equals the current one, since applying the same profile
            // would change nothing.
            bool enabled = this.profilesDropDownList.Items.Count switch
            {
                0 => false,
                _ => this.profilesDropDownList.SelectedItem is ColorProfileChoice colorProfileChoice
                    ? !colorProfileChoice.Profile.Equals(this.currentColorProfile)
                    : false,
            };
            assignButton.Enabled = enabled;
            convertButton.Enabled = enabled;
        }

        private sealed partial class ColorProfileChoice
            : IEquatable<ColorProfileChoice>
        {
            public string DisplayName { get; }
            public IColorProfile Profile { get; }

            /// <summary>
            /// Routes object equality through the typed Equals below.
            /// </summary>
            public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

            /// <summary>
            /// Two wrappers are equal only when both the display name (compared ordinally) and the
            /// profile are equal; this is what lets Items.Contains and SelectedItem match newly
            /// built wrappers.
            /// </summary>
            public bool Equals(ColorProfileChoice? other)
            {
                return other is not null
                    && this.DisplayName.Equals(other.DisplayName, StringComparison.Ordinal)
                    && this.Profile.Equals(other.Profile);
            }

            public override int GetHashCode()
            {
                // Hashes the same two fields that Equals compares, so equal wrappers always have
                // equal hash codes, as Distinct-style and hash lookups require.
                return HashCode.Combine(this.DisplayName, this.Profile);
            }

            public override string ToString()
            {
                // Supplies the text used when the item is shown, so the list displays DisplayName.
                return this.DisplayName;
            }
        }

        /// <summary>
        /// Gives friendly names for well-known built-in profiles and falls back to the profile's
        /// embedded description for all others; both scRGB variants, clamped and unclamped, share
        /// the name "scRGB".
        /// </summary>
        private static string GetProfileDescription(IColorProfile colorProfile)
        {
            if (colorProfile.Equals(ColorProfiles.Saucecontrol.ScRgb))
            {
                return "scRGB";
            }
            else if (colorProfile.Equals(ColorProfiles.Saucecontrol.ScRgbNoClamp))
            {
                return "scRGB";
            }
            else if (colorProfile.Equals(ColorProfiles.AdobeRgb))
            {
                return "Adobe RGB (1998)";
            }
            else if (colorProfile.Equals(ColorProfiles.DisplayP3))
            {
                return "Display P3";
            }
            else if (colorProfile.Equals(ColorProfiles.Rec2020))
            {
                return "Rec. 2020";
            }
            else if (colorProfile.Equals(ColorProfiles.ProPhotoRgb))
            {
                return "ProPhoto RGB";
            }
            else
            {
                return colorProfile.Description;
            }
        }
    }
}
