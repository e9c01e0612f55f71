using PaintDotNet.Interop;
using System;
using System.Windows.Forms;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.UI
{
    internal static partial class Win32MessageBox
    {
        /// <summary>
        /// Shows the message through TaskDialogIndirect, owned by the parent's window and placed
        /// over it. A parent whose handle can't be read because it was disposed is dropped. When
        /// the task dialog can't be shown (it fails, e.g. without the version 6 common controls),
        /// the Windows Forms message box is shown instead.
        /// </summary>
        internal static unsafe DialogResult MessageBoxViaTaskDialog(
            IWin32Window? parent,
            string? text,
            string? caption,
            MessageBoxButtons buttons,
            MessageBoxIcon icon)
        {
            HWND hwndParent;

            try
            {
                hwndParent = (parent is null) ? HWND.NULL : (HWND)parent.Handle;
            }
            catch (ObjectDisposedException)
            {
                hwndParent = HWND.NULL;
            }

            TASKDIALOG_COMMON_BUTTON_FLAGS commonButtons = MessageBoxButtonsToTaskDialogButtons(buttons);
            HICON mainIcon = MessageBoxIconToTaskDialogIcon(icon);

            int nButton = 0;
            HRESULT hr;

            // As in MessageBoxClassic, null text or caption is shown as a visible marker.
            fixed (char* pszContent = text ?? "«null»")
            fixed (char* pszWindowTitle = caption ?? "«null»")
            {
                TASKDIALOGCONFIG config = default;
                config.cbSize = (uint)sizeof(TASKDIALOGCONFIG);
                config.hwndParent = hwndParent;
                config.dwFlags = (hwndParent == HWND.NULL) ? 0 : TASKDIALOG_FLAGS.TDF_POSITION_RELATIVE_TO_WINDOW;
                config.dwCommonButtons = commonButtons;
                config.pszWindowTitle = pszWindowTitle;

                // The TD_*_ICON values are resource ids, so TDF_USE_HICON_MAIN is not set.
                config.hMainIcon = mainIcon;
                config.pszContent = pszContent;

                hr = TaskDialogIndirect(&config, &nButton, null, null);
            }

            if (hr.FAILED)
            {
                return MessageBoxClassic(parent, text, caption, buttons, icon);
            }

            return TaskDialogButtonToDialogResult(nButton);
        }
    }
}
