/*
 * Binds a typed clipboard writer to a transaction, rejecting null at construction and exposing it
 * to subclasses through Transaction.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Clipboard;

internal abstract class ClipboardWriterImpl<T>(IClipboardTransaction transaction)
    : ClipboardWriter<T>
    where T : class
{
    private readonly IClipboardTransaction transaction = Validate.IsNotNull(transaction);

    protected IClipboardTransaction Transaction => this.transaction;
}
