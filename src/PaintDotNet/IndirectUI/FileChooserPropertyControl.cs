/*
 * Lets the user pick one file for a string property through an open-file dialog, on top of the
 * shared path box and browse button of FileSystemPropertyControl. The dialog's filter text is
 * built on the first browse and cached in fileTypeFilter. It comes either from every known file
 * type whose save options can be chosen, or from the configured FileTypes extensions. A chosen
 * file is written to PathText, and the base class passes that text to the property.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Controls;
using PaintDotNet.FileTypes;
using PaintDotNet.Resources;
using PaintDotNet.Shell;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(StringProperty), PropertyControlType.FileChooser)]
    internal sealed class FileChooserPropertyControl
        : FileSystemPropertyControl
    {
        /// <summary>
        /// Built filter string, null until the first browse. Once set, it is never rebuilt, so
        /// later changes to the control properties do not alter it.
        /// </summary>
        private string fileTypeFilter;

        public FileChooserPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
        }

        [PropertyControlProperty(DefaultValue = false)]
        public bool AllowAllFiles
        {
            get => (bool)ControlInfo.ControlProperties[ControlInfoPropertyNames.AllowAll].Value;
        }

        [PropertyControlProperty(DefaultValue = false)]
        public bool AutoPopulateFileTypes
        {
            get => (bool)ControlInfo.ControlProperties[ControlInfoPropertyNames.AutoPopulateFileTypeDialog].Value;
        }

        [PropertyControlProperty(DefaultValue = new string[]{})]
        public string[] FileTypes
        {
            get => (string[])ControlInfo.ControlProperties[ControlInfoPropertyNames.FileTypes].Value;
        }

        private string GetFileTypeFilter()
        {
            if (this.fileTypeFilter is null)
            {
                SetFileTypeFilter();
            }

            return this.fileTypeFilter!;
        }

        [MemberNotNull(nameof(fileTypeFilter))]
        private void SetFileTypeFilter()
        {
            IReadOnlyCollection<FileDialogFilterEntry> filters;

            // Auto-populate mode makes one entry per file type whose save options can be chosen,
            // named by the type and covering its load extensions.
            if (AutoPopulateFileTypes)
            {
                filters = FileTypesCollection.Instance
                    .Infos
                    .Where(info => info.SaveOptions.CanBeChosen)
                    .Select(info => new FileDialogFilterEntry(info.Name, info.LoadExtensions, null))
                    .ToReadOnlyList();
            }
            else
            {
                // Each configured extension is trimmed and its leading dots removed: " .PNG "
                // gives an entry "PNG" matching ".png". Entries that end up empty, such as " . ",
                // are dropped.
                filters = FileTypes
                    .Select(ext => ext.Trim().TrimStart('.'))
                    .Where(ext => ext.Length > 0)
                    .Select(ext => new FileDialogFilterEntry(ext.ToUpperInvariant(), new string[] { ("." + ext.ToLowerInvariant()) }, null))
                    .ToReadOnlyList();
            }

            // The all-files wildcard is added when AllowAllFiles is set or no filters survived, so
            // the dialog always has at least one entry. The combined all-supported entry is added
            // only when there are two or more filters.
            FileDialogFilterBuilder builder =
                new FileDialogFilterBuilder()
                .AddEntries(filters)
                .SetWildcardDescription((AllowAllFiles || filters.Count == 0) ? PdnResources.GetString("FileChooserControl.AllFiles") : null)
                .SetAllTypesDescription(filters.Count > 1 ? PdnResources.GetString("FileChooserControl.AllSupportedFiles") : null);

            this.fileTypeFilter = builder.Build().Text;
        }

        protected override void OnBrowseButtonClicked()
        {
            using IFileOpenDialog ofd = CommonDialogs.CreateFileOpenDialog();

            string initialDir;
            // The dialog starts in the folder of an existing file, in an existing folder itself,
            // or else in the user's personal folder.
            if (File.Exists(PathText))
            {
                initialDir = Path.GetDirectoryName(PathText)!;
            }
            else if (Directory.Exists(PathText))
            {
                initialDir = PathText;
            }
            else
            {
                initialDir = ShellUtil.GetVirtualPath(VirtualFolderName.Personal, true);
            }

            ofd.Title = PdnResources.GetString("FileChooserControl.SelectFile");
            ofd.Filter = GetFileTypeFilter();
            ofd.Multiselect = false;
            ofd.InitialDirectory = initialDir;
            // Only OK changes the path. With Multiselect off, FileNames[0] is the single chosen
            // file, and a cancel leaves the text as it was.
            if (ofd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                string path = ofd.FileNames[0];
                PathText = path;
            }
        }

        protected override string OnGetBrowseButtonToolTip()
        {
            return PdnResources.GetString("FileChooserControl.SelectFile");
        }
    }
}
