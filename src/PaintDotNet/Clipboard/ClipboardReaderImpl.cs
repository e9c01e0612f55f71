/*
 * Base for readers built around one clipboard transaction, which is checked for null on
 * construction and exposed read-only to subclasses.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Clipboard;

internal abstract class ClipboardReaderImpl<T>
    : ClipboardReader<T>
    where T : class
{
    private IClipboardTransaction transaction;

    protected ClipboardReaderImpl(IClipboardTransaction transaction)
    {
        this.transaction = Validate.IsNotNull(transaction);
    }

    protected IClipboardTransaction Transaction => this.transaction;
}
