/*
 * Forwards each error-dialog request to the matching ExceptionDialog.ShowErrorDialog overload,
 * passing every argument through unchanged.
 */
using PaintDotNet.Dialogs;
using System;
using System.Windows.Forms;

namespace PaintDotNet.AppModel
{
    internal sealed class ExceptionDialogService
        : IExceptionDialogService, IInternalImpl
    {
        public void ShowErrorDialog(IWin32Window owner, Exception exception, ExceptionDetailOptions exceptionDetailOptions)
        {
            ExceptionDialog.ShowErrorDialog(owner, exception, exceptionDetailOptions);
        }
        public void ShowErrorDialog(IWin32Window owner, string message, Exception exception, ExceptionDetailOptions exceptionDetailOptions)
        {
            ExceptionDialog.ShowErrorDialog(owner, message, exception, exceptionDetailOptions);
        }

        /// <summary>
        /// Unlike the other two overloads, this one takes ready-made details text instead of an
        /// exception and has no detail options.
        /// </summary>
        public void ShowErrorDialog(IWin32Window owner, string message, string detailsText)
        {
            ExceptionDialog.ShowErrorDialog(owner, message, detailsText);
        }

        /// <summary>
        /// The empty body does nothing when called; it exists to implement the IInternalImpl
        /// interface explicitly.
        /// </summary>
        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }
}
