using System;
using System.Windows.Forms;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Provides a user control that can edit <see cref="FileTypeSaveOptions"/> objects.
/// </summary>
public class FileTypeSaveOptionsControl
    : UserControl
    , IFileTypeSaveOptionsControl
{
    /// <summary>
    /// Null until a host assigns options to edit.
    /// </summary>
    private IFileTypeSaveOptions? options;

    /// <summary>
    /// Gets or sets the <see cref="IFileTypeSaveOptions"/> being edited by the control.
    /// </summary>
    public IFileTypeSaveOptions? Options
    {
        get => this.options;

        // Raises OptionsChanged on every assignment, even when the same instance is set again.
        set
        {
            this.options = value;
            OnOptionsChanged();
        }
    }

    public event EventHandler? OptionsChanged;
    protected virtual void OnOptionsChanged()
    {
        this.OptionsChanged.Raise(this);
    }

    FileTypeSaveOptionsControl IFileTypeSaveOptionsControl.GetControl() => this;

    bool IIsDisposed.IsDisposed => base.IsDisposed;
}

/// <summary>
/// Provides a non-nullable <see cref="Options"/> property.
/// </summary>
public class FileTypeSaveOptionsControl<TSaveOptions> 
    : FileTypeSaveOptionsControl
    where TSaveOptions : IFileTypeSaveOptions
{
    public new TSaveOptions Options
    {
        // Throws InvalidCastException if the base Options holds another type. With reference-type
        // options, this returns null before any are assigned.
        get => (TSaveOptions)base.Options!;
        set => base.Options = value;
    }
}
