using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The control that edits a file type's save options.
/// </summary>
public interface IFileTypeSaveOptionsControl
    : IDisposable,
      IIsDisposed
{
    IFileTypeSaveOptions? Options { get; set; }

    event EventHandler? OptionsChanged;

    FileTypeSaveOptionsControl GetControl();
}
