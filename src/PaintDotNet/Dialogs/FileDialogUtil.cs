/*
 * Helpers for the app's open and save file dialogs that also remember the last folder used.
 * ChooseFiles builds an open dialog over the file types that are not read-only and passes it to
 * ShowFileDialog. ShowFileDialog can seed the start folder from the saved AppSettings
 * File.DialogDirectory value and, on OK, store the chosen file's folder back into that setting.
 * GetDefaultSavePath picks a folder from the same setting, falling back to the shell Documents
 * folder or an empty string. HandleBlockedPluginsFileOkHandler is written for a dialog's file-OK
 * event: it rejects a choice whose selected filter belongs to a blocked plugin and shows text from
 * GetBlockedFileTypePluginErrorText.
 */
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dialogs;
using PaintDotNet.FileTypes;
using PaintDotNet.Functional;
using PaintDotNet.Resources;
using PaintDotNet.SystemLayer;
using PaintDotNet.Settings.App;
using PaintDotNet.Shell;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PaintDotNet.Dialogs
{
    using IFileTypeInfo = PaintDotNet.FileTypes.IFileTypeInfo;
    using VirtualFolderName = PaintDotNet.Shell.VirtualFolderName;

    internal static class FileDialogUtil
    {
        public static DialogResult ChooseFiles(
            Control owner,
            bool multiselect,
            string? startingDir,
            out string[] fileNames)
        {
            // Types with IsReadOnly set are left out. The immutable snapshot means the emptiness
            // check and the filter below use the same list.
            var allFileTypes = FileTypesCollection.Instance.Infos.Where(fti => !fti.IsReadOnly).ToImmutableArray<IFileTypeInfo>();

            // No need to pop up a file chooser as there's no formats to read from
            if (!allFileTypes.Any())
            {
                // The out parameter is assigned on every path, and it is an empty array rather
                // than null, so callers can always iterate it.
                fileNames = Array.Empty<string>();
                return DialogResult.Cancel;
            }

            using var pfod = CommonDialogs.CreateFileOpenDialog();

            // start location
            if (startingDir is not null)
            {
                pfod.InitialDirectory = startingDir;
            }
            else
            {
                // This is only a first guess. ShowFileDialog is called with loadInitialDir true,
                // so it replaces this folder, or a caller's startingDir, whenever the saved
                // DialogDirectory exists.
                pfod.InitialDirectory = GetDefaultSavePath();
            }

            pfod.CheckFileExists = true;
            pfod.CheckPathExists = true;
            pfod.Multiselect = multiselect;

            // Each loadable type becomes one filter entry built from its name, its load extensions
            // and its innermost ref. The all-types description labels the combined entry.
            string filter = new FileDialogFilterBuilder()
                .SetAllTypesDescription(PdnResources.GetString("FileDialog.Types.AllImages"))
                .AddEntries(allFileTypes.Select<IFileTypeInfo, FileDialogFilterEntry>(fti =>
                {
                    return new FileDialogFilterEntry(
                        fti.Name,
                        fti.LoadExtensions,
                        fti.GetInnermostRef());
                }))
                .Build()
                .Text;

            pfod.Filter = filter;
            pfod.FilterIndex = 0;

            // Both flags are true. The starting folder may be replaced by the saved setting, and
            // the folder of the picked file is remembered.
            DialogResult result = ShowFileDialog(owner, pfod, true, true);

            if (result == DialogResult.OK)
            {
                // This runs only on OK. If reading names threw PathTooLongException,
                // ShowFileDialog has already returned Cancel, so this path is not reached.
                fileNames = pfod.FileNames;
            }
            else
            {
                fileNames = Array.Empty<string>();
            }

            return result;
        }

        /// <summary>
        /// <see cref="PluginBlockReasonUtil"/>, <see cref="IPluginSupportInfo"/>
        /// </summary>
        public static void HandleBlockedPluginsFileOkHandler(
            IWin32Window owner,
            object? sender,
            CancelEventArgs e,
            IReadOnlyList<IFileTypeInfo> fileTypeInfos)
        {
            // Nothing is done if another handler already cancelled the event, or if there is no
            // dialog to read the filter from.
            if (e.Cancel || sender is null)
            {
                return;
            }

            // FilterIndex is treated as one-based, so picking the second filter (FilterIndex 2)
            // selects fileTypeInfos[1]. The list must follow the same order as the dialog's filter
            // entries.
            var filterIndex = ((IFileDialog)sender).FilterIndex - 1;

            var fileTypeInfo = fileTypeInfos[filterIndex];
            if (fileTypeInfo.PluginBlockReason != PluginBlockReason.None)
            {
                GetBlockedFileTypePluginErrorText(
                    fileTypeInfo,
                    out string? message,
                    out string? detailsText);

                // GetBlockedFileTypePluginErrorText always sets message to null, so the dialog
                // gets only the details text.
                ExceptionDialog.ShowErrorDialog(owner, message, detailsText);
                // Setting Cancel rejects the user's choice of a blocked type.
                e.Cancel = true;
            }
        }

        public static string GetDefaultSavePath()
        {
            string defaultSavePath;

            // get virtual "Documents" folder path
            try
            {
                string virtualDocumentsPath = ShellUtil.GetVirtualPath(VirtualFolderName.Documents, false);
                // The DirectoryInfo constructor throws on a malformed path, which sends control to
                // the empty-string fallback.
                DirectoryInfo virtualDocuments = new DirectoryInfo(virtualDocumentsPath);

                defaultSavePath = virtualDocumentsPath;
            }
            catch (Exception ex)
            {
                // Exceptions that IsCriticalNonOomException flags are rethrown. Any other failure
                // leaves an empty default path.
                if (ExceptionUtil.IsCriticalNonOomException(ex))
                {
                    throw;
                }

                defaultSavePath = "";
            }

            // override with Paint.NET's previous DialogDirectory if it exists
            string? lastDialogDirectory = AppSettings.Instance.File.DialogDirectory.Value;

            // Worked cases: if the setting names an existing folder, that folder is returned. If
            // the setting is blank or names a missing folder, the Documents path is returned. If
            // the Documents lookup also failed, the result is "".
            if (string.IsNullOrWhiteSpace(lastDialogDirectory))
            {
                lastDialogDirectory = defaultSavePath;
            }
            else
            {
                try
                {
                    DirectoryInfo lastDialogDirectoryInfo = new DirectoryInfo(lastDialogDirectory);

                    if (!lastDialogDirectoryInfo.Exists)
                    {
                        lastDialogDirectory = defaultSavePath;
                    }
                }
                catch (Exception ex)
                {
                    if (ExceptionUtil.IsCriticalNonOomException(ex))
                    {
                        throw;
                    }

                    lastDialogDirectory = defaultSavePath;
                }
            }

            defaultSavePath = lastDialogDirectory;
            return defaultSavePath;
        }

        public static DialogResult ShowFileDialog(Control owner, IFileDialog dialog, bool loadInitialDir, bool saveInitialDir)
        {
            if (loadInitialDir)
            {
                // The setting may be null. DirectoryInfo then throws ArgumentNullException, and
                // the catch keeps the dialog's own InitialDirectory.
                string? path = AppSettings.Instance.File.DialogDirectory.Value;
                try
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(path);
                    // The wait cursor is shown only for the Exists probe and is restored when the
                    // try block ends.
                    using var waitCursorChanger = new WaitCursorChanger(owner);

                    if (!dirInfo.Exists)
                    {
                        path = dialog.InitialDirectory;
                    }
                }
                catch (Exception ex)
                {
                    if (ExceptionUtil.IsCriticalNonOomException(ex))
                    {
                        throw;
                    }

                    path = dialog.InitialDirectory;
                }

                // On the fallback paths this just writes the dialog's own InitialDirectory back,
                // unchanged.
                dialog.InitialDirectory = path;
            }

            DialogResult result = dialog.ShowDialog(owner);
            if (result == DialogResult.OK)
            {
                string? fileName;
                // Only open and save dialogs are handled. Any other IFileDialog throws
                // InvalidOperationException, and only after the user has pressed OK.
                if (dialog is IFileOpenDialog fileOpenDialog)
                {
                    string[] fileNames;

                    try
                    {
                        // Reading the names can throw PathTooLongException. The error is shown and
                        // the result becomes Cancel, so callers treat it like the user backing
                        // out.
                        fileNames = fileOpenDialog.FileNames;
                    }
                    catch (PathTooLongException ex)
                    {
                        ExceptionDialog.ShowErrorDialog(owner, ex);
                        return DialogResult.Cancel;
                    }

                    // Only the first selected path decides which folder is remembered. An OK with
                    // zero names ends in the FileNotFoundException below.
                    fileName = fileNames.Length != 0 ? fileNames[0] : null;
                }
                else if (dialog is IFileSaveDialog fileSaveDialog)
                {
                    try
                    {
                        fileName = fileSaveDialog.FileName;
                    }
                    catch (PathTooLongException ex)
                    {
                        ExceptionDialog.ShowErrorDialog(owner, ex);
                        return DialogResult.Cancel;
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }

                if (fileName is not null)
                {
                    if (saveInitialDir)
                    {
                        // For example, "C:\Pics\a.png" stores "C:\Pics". GetDirectoryName returns
                        // null for a root path, and in that case the setting is left as it was.
                        string? defaultPath = Path.GetDirectoryName(fileName);

                        if (defaultPath is not null)
                        {
                            AppSettings.Instance.File.DialogDirectory.Value = defaultPath;
                        }
                    }
                }
                else
                {
                    // An OK result without any file name is treated as an error, not as a cancel.
                    throw new FileNotFoundException();
                }
            }

            return result;
        }

        /// <summary>
        ///  Retrieves file type info formatted as message/details pair to show to the end-user.
        /// </summary>
        /// <param name="fileTypeInfo">The <see cref="IFileTypeInfo"/> to extract blocked plugin information from.</param>
        /// <param name="message">The value to pass to a message parameter of an exception dialog or similar.</param>
        /// <param name="detailsText">The value to pass to a details parameter of an exception dialog or similar.</param>
        public static void GetBlockedFileTypePluginErrorText(
            IFileTypeInfo fileTypeInfo,
            out string? message,
            out string? detailsText)
        {
            // The details text holds one line per block-reason string. If support info exists, a
            // blank line follows, then one formatted line for each field the plugin supplies.
            StringBuilder sb = new();

            IEnumerable<string> pluginBlockReasonStrings = PluginBlockReasonUtil.GetStrings(fileTypeInfo.PluginBlockReason);
            foreach (string s in pluginBlockReasonStrings)
            {
                sb.AppendLine(s);
            }

            IPluginSupportInfo? supportInfo = PluginSupportInfo.GetPluginSupportInfo(fileTypeInfo);
            if (supportInfo is not null)
            {
                sb.AppendLine();

                // Each support field is read through Func.Eval(...).GetValueOrDefault(). It is
                // skipped when the result is null or blank, so missing fields produce no line.
                string? displayName = Func.Eval<string?>(() => supportInfo.DisplayName).GetValueOrDefault();
                if (!string.IsNullOrWhiteSpace(displayName))
                {
                    string formatString = PdnResources.GetString("SettingsDialog.Plugins.SupportInfo.DisplayName.Format");
                    sb.AppendFormat(CultureInfo.CurrentCulture, formatString, displayName);
                    sb.AppendLine();
                }

                Version? version = Func.Eval<Version?>(() => supportInfo.Version).GetValueOrDefault();
                // A version equal to VersionUtil.Zero is treated as absent, the same as null.
                if (version is not null && version != VersionUtil.Zero)
                {
                    string formatString = PdnResources.GetString("SettingsDialog.Plugins.SupportInfo.Version.Format");
                    sb.AppendFormat(CultureInfo.CurrentCulture, formatString, version.ToString());
                    sb.AppendLine();
                }

                string? author = Func.Eval<string?>(() => supportInfo.Author).GetValueOrDefault();
                if (!string.IsNullOrWhiteSpace(author))
                {
                    string formatString = PdnResources.GetString("SettingsDialog.Plugins.SupportInfo.Author.Format");
                    sb.AppendFormat(CultureInfo.CurrentCulture, formatString, author);
                    sb.AppendLine();
                }

                string? copyright = Func.Eval<string?>(() => supportInfo.Copyright).GetValueOrDefault();
                if (!string.IsNullOrWhiteSpace(copyright))
                {
                    string formatString = PdnResources.GetString("SettingsDialog.Plugins.SupportInfo.Copyright.Format");
                    sb.AppendFormat(CultureInfo.CurrentCulture, formatString, copyright);
                    sb.AppendLine();
                }

                // Only a null check is applied here. Any non-null Uri is printed through its
                // ToString form.
                Uri? websiteUri = Func.Eval<Uri?>(() => supportInfo.WebsiteUri).GetValueOrDefault();
                if (websiteUri is not null)
                {
                    string formatString = PdnResources.GetString("SettingsDialog.Plugins.SupportInfo.Website.Format");
                    sb.AppendFormat(CultureInfo.CurrentCulture, formatString, websiteUri.ToString());
                    sb.AppendLine();
                }
            }

            // All text goes into detailsText. Callers such as the file-OK handler pass the null
            // message along unchanged.
            message = null;
            detailsText = sb.ToString();
        }
    }
}
