using System;
using System.Windows.Forms;

namespace PaintDotNet.Dialogs
{
    /// <summary>
    /// Tells the user that an operation failed: an error box over the owner window, captioned
    /// with the product name, giving the message and, below it, the details.
    /// </summary>
    internal static partial class ExceptionDialog
    {
        /// <summary>
        /// The exception's own message is the text, and its type and message the details.
        /// </summary>
        public static void ShowErrorDialog(IWin32Window? owner, Exception exception)
        {
            ArgumentNullException.ThrowIfNull(exception);
            ShowErrorDialog(owner, exception.Message, $"{exception.GetType().FullName}: {exception.Message}");
        }

        public static void ShowErrorDialog(IWin32Window? owner, string message, string? detailsText)
        {
            string text = string.IsNullOrWhiteSpace(detailsText) || detailsText == message
                ? message
                : message + Environment.NewLine + Environment.NewLine + detailsText;

            _ = MessageBox.Show(owner, text, PdnInfo.BareProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
