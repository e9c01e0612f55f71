/*
 * Reads a MaskedBitmap that was stored on the clipboard as a managed object, using a
 * managed-object reader created by the transaction. An instance that comes back already disposed
 * is treated as no data.
 */
using System;

namespace PaintDotNet.Clipboard
{
    internal sealed class MaskedBitmapClipboardReader 
        : ClipboardReaderImpl<IMaskedBitmap>
    {
        private IClipboardReader<MaskedBitmap> reader;

        public MaskedBitmapClipboardReader(IClipboardTransaction transaction)
            : base(transaction)
        {
            this.reader = Transaction.CreateManagedObjectReaderInternal<MaskedBitmap>();
        }

        protected override bool OnIsDataMaybeAvailable()
        {
            return this.reader.IsDataMaybeAvailable();
        }

        protected override IMaskedBitmap? OnMaybeGetDataT()
        {
            MaskedBitmap? managed = this.reader.MaybeGetData();
            if (managed is null || managed.IsDisposed)
            {
                return null;
            }
            
            return managed;
        }

        protected override bool OnTryGetDataIndirect<TResult>(Func<IMaskedBitmap, TResult> callback, out TResult result)
        {
            // The indirect path disposes the bitmap once the callback returns, so the callback
            // must not keep it. When there is no data, the result is left at its default and false
            // is returned.
            using var maybeGetDataResult = this.MaybeGetData();

            result = maybeGetDataResult is null ? default! : callback(maybeGetDataResult);

            return maybeGetDataResult is not null;
        }
    }
}
