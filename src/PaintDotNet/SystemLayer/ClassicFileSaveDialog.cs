/*
 * Wraps a Windows Forms SaveFileDialog as an IFileSaveDialog. A new SaveFileDialog goes to the
 * base class, and each property is forwarded to it.
 */
using PaintDotNet.Shell;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer;

internal sealed class ClassicFileSaveDialog
    : ClassicFileDialog,
      IFileSaveDialog
{
    public ClassicFileSaveDialog()
        : base(new SaveFileDialog())
    {
    }

    private SaveFileDialog SaveFileDialog
    {
        get
        {
            return (SaveFileDialog)this.FileDialog;
        }
    }

    public bool AddExtension
    {
        get => this.SaveFileDialog.AddExtension;
        set => this.SaveFileDialog.AddExtension = value;
    }

    /// <summary>
    /// AllowNull lets callers assign null. The null-forgiving operators only silence nullable
    /// warnings, so null and returned values pass to and from the SaveFileDialog unchanged.
    /// </summary>
    [AllowNull]
    public string FileName
    {
        get => this.SaveFileDialog.FileName!;
        set => this.SaveFileDialog.FileName = value!;
    }

    public bool OverwritePrompt
    {
        get => this.SaveFileDialog.OverwritePrompt;
        set => this.SaveFileDialog.OverwritePrompt = value;
    }
}
