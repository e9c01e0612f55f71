/*
 * Shows message boxes captioned with the bare product name: an OK-only error notice and a yes/no
 * question returning the user's choice.
 */
using System.Windows.Forms;
using PaintDotNet.Resources;
using PaintDotNet.UI;

namespace PaintDotNet
{
    internal static class MessageBoxUtil
    {
        public static void ErrorBox(IWin32Window? parent, string message)
        {
            // The result is discarded because OK is the only button.
            _ = Win32MessageBox.Show(parent, message, PdnInfo.BareProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult AskYesNo(IWin32Window? parent, string question)
        {
            return Win32MessageBox.Show(parent, question, PdnInfo.BareProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
