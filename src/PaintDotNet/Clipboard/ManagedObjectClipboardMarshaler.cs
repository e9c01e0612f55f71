/*
 * Gives each reference type one shared marshaler. Its reader and writer keep only the transaction
 * they were made for, so they work only while that transaction is open. Each call looks up the
 * type's clipboard format by name and passes the raw bytes to or from the serializer. The
 * extension method checks its clipboard argument for null but otherwise ignores it, and returns
 * the shared instance.
 */
using PaintDotNet.Serialization;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PaintDotNet.Clipboard;

/// <summary>
/// Puts one managed type on the clipboard under a format registered with its full type name
/// (<see cref="ManagedObjectWriterHelpers.GetFormatName{T}"/>), in the serialized form
/// <see cref="ManagedObjectWriterHelpers.Write"/> writes, and reads it back the same way. That
/// form rests on binary serialization, which this runtime no longer carries: writing and reading
/// then throw (PlatformNotSupportedException), while the presence check still works.
/// </summary>
internal sealed class ManagedObjectClipboardMarshaler<T>
    : ClipboardMarshaler<T>
    where T : class
{
    /// <summary>
    /// There is one instance per T, and the private constructor keeps it the only one.
    /// </summary>
    public static ManagedObjectClipboardMarshaler<T> Instance { get; } = new ManagedObjectClipboardMarshaler<T>();

    private ManagedObjectClipboardMarshaler()
    {
    }

    public override bool CanRead => true;

    public override bool CanWrite => true;

    private static uint GetFormatID(IClipboardTransaction transaction)
    {
        // Registering a name that is already known returns the same ID, so looking it up on every
        // check, read and write gives T one stable format within the session.
        return transaction.RegisterNativeFormat(ManagedObjectWriterHelpers.GetFormatName<T>());
    }

    protected override IClipboardReader<T> OnCreateReaderT(IClipboardTransaction transaction)
    {
        return new Reader(transaction);
    }

    protected override IClipboardWriter<T> OnCreateWriterT(IClipboardTransaction transaction)
    {
        return new Writer(transaction);
    }

    private sealed class Reader(IClipboardTransaction transaction)
        : ClipboardReaderImpl<T>(transaction)
    {
        protected override bool OnIsDataMaybeAvailable()
        {
            return this.Transaction.IsNativeDataPresent(GetFormatID(this.Transaction));
        }

        protected override T? OnMaybeGetDataT()
        {
            // This stays null when the format is absent, because the callback never runs, or when
            // the stored object is not a T.
            T? data = null;
            this.Transaction.TryGetNativeData(
                GetFormatID(this.Transaction),
                stream =>
                {
#pragma warning disable SYSLIB0011 // the counterpart of ManagedObjectWriterHelpers.Write
                    BinaryFormatter formatter = new BinaryFormatter();
                    DeferredFormatter deferredFormatter = new DeferredFormatter(null, null);
                    // This keeps the existing context state and installs the deferred formatter as
                    // the context's additional object.
                    formatter.Context = new(formatter.Context.State, deferredFormatter);
                    data = formatter.Deserialize(stream) as T;
#pragma warning restore SYSLIB0011
                    // This runs after Deserialize, on the same stream, to complete the work handed
                    // to the deferred formatter.
                    deferredFormatter.FinishDeserialization(stream);
                });

            return data;
        }
    }

    private sealed class Writer(IClipboardTransaction transaction)
        : ClipboardWriterImpl<T>(transaction)
    {
        protected override bool OnCanAddData(T? data)
        {
            // Null is refused, so AddData is never asked to serialize a null object.
            return data is not null;
        }

        protected override void OnAddData(T data)
        {
            this.Transaction.AddNativeData(
                GetFormatID(this.Transaction),
                stream => ManagedObjectWriterHelpers.Write(stream, data));
        }
    }
}

internal static class ClipboardManagedObjectMarshalerExtensions
{
    public static IClipboardMarshaler<T> CreateManagedObjectMarshalerInternal<T>(this IClipboard clipboard)
        where T : class
    {
        ArgumentNullException.ThrowIfNull(clipboard);
        return ManagedObjectClipboardMarshaler<T>.Instance;
    }
}
