/*
 * Bridges the untyped marshaler base to typed clipboard readers and writers for a class type T,
 * passing typeof(T) to the base. The public CreateReader and CreateWriter throw
 * NotSupportedException when CanRead or CanWrite is false, and otherwise defer to the abstract
 * typed hooks. The sealed untyped overrides call those public methods, so both entry points
 * enforce the same checks.
 */
using PaintDotNet.Imaging;
using System;
using System.Buffers;

namespace PaintDotNet.Clipboard;

internal abstract class ClipboardMarshaler<T> : ClipboardMarshaler, IClipboardMarshaler<T>
    where T : class
{
    protected abstract IClipboardReader<T> OnCreateReaderT(IClipboardTransaction transaction);

    protected ClipboardMarshaler()
        : base(typeof(T))
    {
    }

    public IClipboardReader<T> CreateReader(IClipboardTransaction transaction)
    {
        if (!this.CanRead)
        {
            throw new NotSupportedException();
        }

        return this.OnCreateReaderT(transaction);
    }

    protected sealed override IClipboardReader OnCreateReader(IClipboardTransaction transaction) => this.CreateReader(transaction);

    protected abstract IClipboardWriter<T> OnCreateWriterT(IClipboardTransaction transaction);

    public IClipboardWriter<T> CreateWriter(IClipboardTransaction transaction)
    {
        if (!this.CanWrite)
        {
            throw new NotSupportedException();
        }

        return this.OnCreateWriterT(transaction);
    }

    protected override sealed IClipboardWriter OnCreateWriter(IClipboardTransaction transaction) => this.CreateWriter(transaction);
}
