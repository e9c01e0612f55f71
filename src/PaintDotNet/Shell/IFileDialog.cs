using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace PaintDotNet.Shell
{
    /// <summary>
    /// Represents a module that shows a common dialog box that displays the
    /// names of available files.
    /// </summary>
    internal interface IFileDialog
        : IDisposable
    {
        /// <summary>
        /// Gets or sets a value indicating whether the dialog box displays a
        /// warning if the user specifies a path that does not exist.
        /// </summary>
        bool CheckPathExists { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box returns the
        /// location of the file referenced by the shortcut or whether it
        /// returns the location of the shortcut (.lnk).
        /// </summary>
        bool DereferenceLinks { get; set; }

        /// <summary>
        /// Gets or sets the current file name filter string, which determines
        /// the choices that appear in the "Save as file type" or "Files of type"
        /// box in the dialog box.
        /// </summary>
        string Filter
        {
            // The getter is non-nullable while the setter accepts null.
            get;
            // Null may be assigned; the getter is still declared as returning a non-null string.
            [param: AllowNull]
            set;
        }

        /// <summary>
        /// Gets or sets the index of the filter currently selected in the file
        /// dialog box.
        /// </summary>
        int FilterIndex { get; set; }

        /// <summary>
        /// Gets or sets the initial directory displayed by the file dialog box.
        /// </summary>
        string InitialDirectory
        {
            get;
            // Null may be assigned to clear the initial directory.
            [param: AllowNull]
            set;
        }

        /// <summary>
        /// Gets or sets a string containing the title of the dialog box.
        /// </summary>
        string Title
        {
            get;
            // Null may be assigned to clear the title.
            [param: AllowNull]
            set;
        }

        /// <summary>
        /// Raised when the user clicks the Open or Save button on a file dialog
        /// box.
        /// </summary>
        event CancelEventHandler FileOk;

        /// <summary>
        /// Shows the File Dialog.
        /// </summary>
        DialogResult ShowDialog(IWin32Window owner);
    }
}
