/*
 * Lets callers show error dialogs through IExceptionDialogService by passing each of the three
 * ShowErrorDialog overloads unchanged to ExceptionDialog.ShowErrorDialog. The overloads differ in
 * what they report: an exception alone, a message with an optional exception, or a message with
 * ready-made details text.
 */
using PaintDotNet.Dialogs;
using System;
using System.Windows.Forms;

namespace PaintDotNet.AppModel
{
    internal sealed class ExceptionDialogService
        : IExceptionDialogService,
          IInternalImpl
    {
        public void ShowErrorDialog(
            IWin32Window? owner,
            Exception exception,
            ExceptionDetailOptions exceptionDetailOptions)
        {
            ExceptionDialog.ShowErrorDialog(owner, exception, exceptionDetailOptions);
        }

        public void ShowErrorDialog(
            IWin32Window? owner,
            string message,
            Exception? exception,
            ExceptionDetailOptions exceptionDetailOptions)
        {
            ExceptionDialog.ShowErrorDialog(owner, message, exception, exceptionDetailOptions);
        }

        public void ShowErrorDialog(
            IWin32Window? owner,
            string message,
            string detailsText)
        {
            ExceptionDialog.ShowErrorDialog(owner, message, detailsText);
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
