/*
 * Wraps a Windows Forms OpenFileDialog as an IFileOpenDialog. The constructor gives a new
 * OpenFileDialog to the base class, and each property reads or writes the same setting on that
 * instance.
 */
using PaintDotNet.Shell;
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer;

internal sealed class ClassicFileOpenDialog : ClassicFileDialog, IFileOpenDialog
{
    public ClassicFileOpenDialog()
        : base(new OpenFileDialog())
    {
    }

    /// <summary>
    /// The cast works only while the base still holds the OpenFileDialog from the constructor. Any
    /// other dialog type would throw InvalidCastException.
    /// </summary>
    private OpenFileDialog OpenFileDialog
    {
        get
        {
            return (OpenFileDialog)this.FileDialog;
        }
    }

    /// <inheritdoc cref="OpenFileDialog.CheckFileExists"/>
    public bool CheckFileExists
    {
        get => this.OpenFileDialog.CheckFileExists;
        set => this.OpenFileDialog.CheckFileExists = value;
    }

    /// <inheritdoc cref="OpenFileDialog.Multiselect"/>
    public bool Multiselect
    {
        get => this.OpenFileDialog.Multiselect;
        set => this.OpenFileDialog.Multiselect = value;
    }

    /// <inheritdoc cref="OpenFileDialog.FileNames"/>
    public string[] FileNames => this.OpenFileDialog.FileNames;
}
