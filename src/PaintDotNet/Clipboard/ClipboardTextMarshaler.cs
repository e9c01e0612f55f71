/*
 * Moves strings to and from the clipboard as UTF-16 text under CF_UNICODETEXT. The marshaler makes
 * a Reader or a Writer for each transaction: the Reader cuts the bytes at the first null, and the
 * Writer adds a null. Only one shared instance exists, and CreateTextMarshaler returns it for any
 * clipboard.
 */
using System;

namespace PaintDotNet.Clipboard;

/// <summary>
/// Reads and writes text as CF_UNICODETEXT (UTF-16 with a terminating null). The system offers
/// CF_TEXT for the same data, which is what ContainsText looks for.
/// </summary>
internal sealed class ClipboardTextMarshaler
    : ClipboardMarshaler<string>
{
    public static ClipboardTextMarshaler Instance { get; } = new ClipboardTextMarshaler();

    private ClipboardTextMarshaler()
    {
    }

    public override bool CanRead => true;

    public override bool CanWrite => true;

    protected override IClipboardReader<string> OnCreateReaderT(IClipboardTransaction transaction)
    {
        return new Reader(transaction);
    }

    protected override IClipboardWriter<string> OnCreateWriterT(IClipboardTransaction transaction)
    {
        return new Writer(transaction);
    }

    private sealed class Reader(IClipboardTransaction transaction)
        : ClipboardReaderImpl<string>(transaction)
    {
        protected override bool OnIsDataMaybeAvailable()
        {
            // Only the Unicode format counts here, so text offered only in some other format reads
            // as absent.
            return this.Transaction.IsNativeDataPresent((uint)NativeDataFormats.CF_UNICODETEXT);
        }

        protected override unsafe string? OnMaybeGetDataT()
        {
            string? text = null;
            this.Transaction.TryGetNativeData(
                (uint)NativeDataFormats.CF_UNICODETEXT,
                data =>
                {
                    // The length is given in bytes, so it is halved, and an odd trailing byte is
                    // dropped; for example, 11 bytes give 5 chars.
                    ReadOnlySpan<char> chars = new ReadOnlySpan<char>(data.Ptr, checked(data.Length / sizeof(char)));
                    // The block can be longer than the text, so the string ends at the first null;
                    // when there is no null, the whole block is used.
                    int nul = chars.IndexOf('\0');
                    text = new string(nul >= 0 ? chars[..nul] : chars);
                });

            return text;
        }
    }

    private sealed class Writer(IClipboardTransaction transaction)
        : ClipboardWriterImpl<string>(transaction)
    {
        protected override bool OnCanAddData(string? data)
        {
            return data is not null;
        }

        protected override unsafe void OnAddData(string data)
        {
            // One extra char holds the terminating null; for example, "abc" takes 4 chars, or 8
            // bytes. The checked product throws on overflow instead of wrapping.
            int charCount = data.Length + 1;
            this.Transaction.AddNativeData(
                (uint)NativeDataFormats.CF_UNICODETEXT,
                checked((nint)charCount * sizeof(char)),
                dst =>
                {
                    Span<char> chars = new Span<char>(dst.Ptr, charCount);
                    data.AsSpan().CopyTo(chars);
                    chars[data.Length] = '\0';
                });
        }
    }
}

internal static class ClipboardMarshalerExtensions
{
    public static IClipboardMarshaler<string> CreateTextMarshaler(this IClipboard clipboard)
    {
        ArgumentNullException.ThrowIfNull(clipboard);
        return ClipboardTextMarshaler.Instance;
    }
}
