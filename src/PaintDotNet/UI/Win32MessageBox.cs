/*
 * Shows a message box for a Windows Forms owner by translating MessageBoxButtons and
 * MessageBoxIcon into task dialog common buttons and icons, and the pressed button ID back into a
 * DialogResult. Show rejects AbortRetryIgnore up front because no task dialog button set is mapped
 * for it. It also keeps the owner reachable until the dialog returns. A classic MessageBox.Show
 * path drops a disposed owner and replaces null text or caption with a placeholder. Any enum value
 * outside the mapped sets throws InvalidEnumArgumentException.
 */
using PaintDotNet.Interop;
using System;
using System.Windows.Forms;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.UI
{
    internal static partial class Win32MessageBox
    {
        public static DialogResult Show(
            IWin32Window? parent,
            string? text,
            string? caption,
            MessageBoxButtons buttons,
            MessageBoxIcon icon)
        {
            // Checked before any dialog work, so the caller gets the enum error instead of a
            // failure partway through.
            if (buttons == MessageBoxButtons.AbortRetryIgnore)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(buttons, nameof(buttons));
            }

            DialogResult result = MessageBoxViaTaskDialog(
                    parent,
                    text,
                    caption,
                    buttons,
                    icon);

            // Keeps the owner reachable until the dialog has returned, since only its handle may
            // have been used.
            GC.KeepAlive(parent);

            return result;
        }

        private static DialogResult MessageBoxClassic(
            IWin32Window? parent,
            string? text,
            string? caption,
            MessageBoxButtons buttons,
            MessageBoxIcon icon)
        {
            IWin32Window? safeParent;

            try
            {
                if (parent is null)
                {
                    safeParent = null;
                }
                else
                {
                    // Reading Handle is a probe: a disposed owner throws ObjectDisposedException,
                    // and the box is then shown without an owner.
                    var hwnd = (HWND)parent.Handle;
                    safeParent = parent;
                }
            }
            catch (ObjectDisposedException)
            {
                safeParent = null;
            }

            // Null text or caption is shown as a visible placeholder rather than passed through.
            DialogResult result = MessageBox.Show(safeParent, text ?? "«null»", caption ?? "«null»", buttons, icon);

            return result;
        }

        private static TASKDIALOG_COMMON_BUTTON_FLAGS MessageBoxButtonsToTaskDialogButtons(MessageBoxButtons buttons)
        {
            // Each value becomes a set of common-button flags. For example, YesNoCancel yields the
            // Yes, No and Cancel flags combined.
            return buttons switch
            {
                MessageBoxButtons.OK => TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_OK_BUTTON,
                MessageBoxButtons.OKCancel => TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_OK_BUTTON | TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_CANCEL_BUTTON,
                MessageBoxButtons.YesNo => TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_YES_BUTTON | TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_NO_BUTTON,
                MessageBoxButtons.YesNoCancel => TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_YES_BUTTON | TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_NO_BUTTON | TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_CANCEL_BUTTON,
                MessageBoxButtons.RetryCancel => TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_RETRY_BUTTON | TASKDIALOG_COMMON_BUTTON_FLAGS.TDCBF_CANCEL_BUTTON,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(buttons, nameof(buttons)),
            };
        }

        private static unsafe HICON MessageBoxIconToTaskDialogIcon(MessageBoxIcon icon)
        {
            // HICON.NULL means the dialog shows no icon.
            return icon switch
            {
                MessageBoxIcon.None => HICON.NULL,
                MessageBoxIcon.Error => (HICON)(void*)TD.TD_ERROR_ICON,
                MessageBoxIcon.Question => HICON.NULL,
                MessageBoxIcon.Warning => (HICON)(void*)TD.TD_WARNING_ICON,
                MessageBoxIcon.Information => (HICON)(void*)TD.TD_INFORMATION_ICON,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(icon, nameof(icon)),
            };
        }

        private static DialogResult TaskDialogButtonToDialogResult(int nButton)
        {
            // Maps the button ID returned by the task dialog. Only the IDs of buttons that
            // MessageBoxButtonsToTaskDialogButtons can produce are accepted.
            return nButton switch
            {
                IDOK => DialogResult.OK,
                IDCANCEL => DialogResult.Cancel,
                IDYES => DialogResult.Yes,
                IDNO => DialogResult.No,
                IDRETRY => DialogResult.Retry,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(nButton, nameof(nButton)),
            };
        }
    }
}
