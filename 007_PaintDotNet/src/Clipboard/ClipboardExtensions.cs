using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Clipboard;

internal static class ClipboardExtensions
{
    /// <summary>
    /// Opens the clipboard for the window, hands the transaction to <paramref name="useFn"/> and
    /// closes it again; when opening or using it fails (another program may hold the clipboard),
    /// the whole round is tried again, up to 10 times 100 ms apart, unless the error is critical.
    /// </summary>
    public static void OpenAndUseWithRetry(this IClipboard clipboard, IWin32Window window, Action<IClipboardTransaction> useFn)
    {
        Validate.Begin()
            .IsNotNull(clipboard)
            .IsNotNull(window)
            .IsNotNull(useFn)
            .Check();

        RetryManager.RetryUnlessCritical(
            () =>
            {
                using IClipboardTransaction transaction = clipboard.Open(window.Handle);
                useFn(transaction);
                return true;
            },
            10,
            100);
    }
}
