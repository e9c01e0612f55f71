using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer;

/// <summary>
/// Represents a common dialog box that allows the user to specify options for saving a file.
/// </summary>
internal interface IFileSaveDialog
    : IFileDialog
{
    /// <inheritdoc cref="FileDialog.AddExtension" />
    bool AddExtension { get; set; }

    /// <inheritdoc cref="SaveFileDialog.OverwritePrompt" />
    bool OverwritePrompt { get; set; }

    /// <inheritdoc cref="FileDialog.FileName" />
    new string FileName { get; [param: AllowNull] set; }
}
