using PaintDotNet.Shell;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer;

/// <summary>
/// The options that the open and save dialogs share, relayed to the Windows Forms dialog that the
/// derived class hands in (an OpenFileDialog or a SaveFileDialog); disposing of this object
/// disposes of that dialog.
/// </summary>
internal abstract class ClassicFileDialog
    : IFileDialog
{
    private FileDialog fileDialog;

    protected ClassicFileDialog(FileDialog fileDialog)
    {
        ArgumentNullException.ThrowIfNull(fileDialog);
        this.fileDialog = fileDialog;
    }

    protected FileDialog FileDialog
    {
        get
        {
            ObjectDisposedException.ThrowIf(this.fileDialog is null, this);
            return this.fileDialog;
        }
    }

    /// <inheritdoc cref="FileDialog.CheckPathExists"/>
    public bool CheckPathExists
    {
        get => this.FileDialog.CheckPathExists;
        set => this.FileDialog.CheckPathExists = value;
    }

    /// <inheritdoc cref="FileDialog.DereferenceLinks"/>
    public bool DereferenceLinks
    {
        get => this.FileDialog.DereferenceLinks;
        set => this.FileDialog.DereferenceLinks = value;
    }

    /// <inheritdoc cref="FileDialog.Filter"/>
    [AllowNull]
    public string Filter
    {
        get => this.FileDialog.Filter;
        set => this.FileDialog.Filter = value;
    }

    /// <inheritdoc cref="FileDialog.FilterIndex"/>
    public int FilterIndex
    {
        get => this.FileDialog.FilterIndex;
        set => this.FileDialog.FilterIndex = value;
    }

    /// <inheritdoc cref="FileDialog.InitialDirectory"/>
    [AllowNull]
    public string InitialDirectory
    {
        get => this.FileDialog.InitialDirectory;
        set => this.FileDialog.InitialDirectory = value;
    }

    /// <inheritdoc cref="FileDialog.Title"/>
    [AllowNull]
    public string Title
    {
        get => this.FileDialog.Title;
        set => this.FileDialog.Title = value;
    }

    /// <inheritdoc cref="FileDialog.FileOk"/>
    public event CancelEventHandler FileOk
    {
        add => this.FileDialog.FileOk += value;
        remove => this.FileDialog.FileOk -= value;
    }

    public DialogResult ShowDialog(IWin32Window owner)
    {
        return this.FileDialog.ShowDialog(owner);
    }

    public void Dispose()
    {
        FileDialog? dialog = this.fileDialog;
        this.fileDialog = null!;
        dialog?.Dispose();
    }
}
