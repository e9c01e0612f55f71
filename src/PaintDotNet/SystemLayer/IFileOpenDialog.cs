using System.Windows.Forms;

namespace PaintDotNet.SystemLayer;

/// <summary>
/// Represents a common dialog box that allows the user to specify options for opening a file.
/// </summary>
internal interface IFileOpenDialog
    : IFileDialog
{
    /// <inheritdoc cref="FileDialog.CheckFileExists" />
    bool CheckFileExists { get; set; }

    /// <inheritdoc cref="OpenFileDialog.Multiselect" />
    bool Multiselect { get; set; }

    /// <inheritdoc cref="FileDialog.FileNames" />
    string[] FileNames { get; }
}
