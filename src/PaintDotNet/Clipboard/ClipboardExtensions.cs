using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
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

    /// <summary>
    /// One reader over several: the readers are asked in the order given, and the first that
    /// yields data wins. Null slots stand for readers that do not apply and are skipped.
    /// </summary>
    public static IClipboardReader<T> CreateCombinedReader<T>(this IClipboard clipboard, params IClipboardReader<T>?[] readers)
        where T : class
    {
        return CreateCombinedReader(clipboard, (IEnumerable<IClipboardReader<T>?>)readers);
    }

    public static IClipboardReader<T> CreateCombinedReader<T>(this IClipboard clipboard, IEnumerable<IClipboardReader<T>?> readers)
        where T : class
    {
        Validate.Begin()
            .IsNotNull(clipboard)
            .IsNotNull(readers)
            .Check();

        return new CombinedClipboardReader<T>(readers.OfType<IClipboardReader<T>>().ToArray());
    }

    private sealed class CombinedClipboardReader<T>(IClipboardReader<T>[] readers)
        : ClipboardReader<T>
        where T : class
    {
        protected override bool OnIsDataMaybeAvailable()
        {
            return readers.Any(reader => reader.IsDataMaybeAvailable());
        }

        protected override T? OnMaybeGetDataT()
        {
            foreach (IClipboardReader<T> reader in readers)
            {
                if (reader.IsDataMaybeAvailable())
                {
                    T? data = reader.MaybeGetData();
                    if (data is not null)
                    {
                        return data;
                    }
                }
            }

            return null;
        }
    }
}
