using System;
using System.Windows.Forms;

#nullable enable

namespace PaintDotNet.AppModel;

/// <summary>
/// Tells the user, in the program's error dialog, that an operation failed.
/// </summary>
public interface IExceptionDialogService
    : IInternalImpl
{
    /// <summary>
    /// The exception's message is the text; its details as the options say.
    /// </summary>
    void ShowErrorDialog(IWin32Window? owner, Exception exception, ExceptionDetailOptions exceptionDetailOptions);

    /// <summary>
    /// The message is the text; the exception's details, if there is one, as the options say.
    /// </summary>
    void ShowErrorDialog(IWin32Window? owner, string message, Exception? exception, ExceptionDetailOptions exceptionDetailOptions);

    void ShowErrorDialog(IWin32Window? owner, string message, string detailsText);
}
