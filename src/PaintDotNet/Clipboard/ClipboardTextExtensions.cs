using System;

namespace PaintDotNet.Clipboard;

internal static class ClipboardTextExtensions
{
    /// <summary>
    /// The standard clipboard format of UTF-16 text (CF_UNICODETEXT, winuser.h).
    /// </summary>
    private const uint CF_UNICODETEXT = 13;

    /// <summary>
    /// Puts the text on the clipboard in place of whatever was there (the rich text box's Copy),
    /// as UTF-16 with its terminating null.
    /// </summary>
    public static unsafe void SetText(this IClipboard clipboard, string text)
    {
        ArgumentNullException.ThrowIfNull(clipboard);
        ArgumentNullException.ThrowIfNull(text);

        using IClipboardTransaction transaction = clipboard.Open(IntPtr.Zero);
        transaction.Empty();

        int charCount = text.Length + 1;
        transaction.AddNativeData(
            CF_UNICODETEXT,
            checked((nint)charCount * sizeof(char)),
            data =>
            {
                Span<char> dst = new Span<char>(data.Ptr, charCount);
                text.AsSpan().CopyTo(dst);
                dst[text.Length] = '\0';
            });
    }
}
