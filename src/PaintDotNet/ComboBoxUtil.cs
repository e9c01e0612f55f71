/*
 * Wraps two Win32 combo box calls: one sends CB_SHOWDROPDOWN to open or close the drop-down list,
 * and the other asks GetComboBoxInfo for the list's window handle. The handle lookup returns
 * IntPtr.Zero when the control has no handle yet or when the call fails.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TerraFX.Interop.Windows;

namespace PaintDotNet
{
    internal static class ComboBoxUtil
    {
        public static void ShowComboBox(ComboBox comboBox, bool show)
        {
            TerraFX.Interop.Windows.Windows.SendMessageW(
                (HWND)comboBox.Handle,
                CB.CB_SHOWDROPDOWN,
                (WPARAM)(show ? 1u : 0u),
                0);

            // Keeps the managed control reachable until the message has been sent.
            GC.KeepAlive(comboBox);
        }

        public static IntPtr GetListBoxHwnd(ComboBox comboBox)
        {
            if (!comboBox.IsHandleCreated)
            {
                return IntPtr.Zero;
            }

            // GetComboBoxInfo expects cbSize to hold the structure size before it fills in the
            // rest.
            COMBOBOXINFO info = new()
            {
                cbSize = (uint)Unsafe.SizeOf<COMBOBOXINFO>(),
            };

            unsafe
            {
                BOOL success = TerraFX.Interop.Windows.Windows.GetComboBoxInfo((HWND)comboBox.Handle, &info);

                if (!success)
                {
                    return IntPtr.Zero;
                }
                else
                {
                    return (IntPtr)info.hwndList;
                }
            }
        }
    }
}
