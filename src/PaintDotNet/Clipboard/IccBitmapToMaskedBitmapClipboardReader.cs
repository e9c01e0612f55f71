/*
 * Converts an ICC bitmap source from another reader into a MaskedBitmap. The source is
 * color-transformed to Bgra32 and paired with the transformer's color profile. The source and the
 * transformer are disposed before returning, and the new MaskedBitmap belongs to the caller.
 */
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Clipboard
{
    internal sealed class IccBitmapToMaskedBitmapClipboardReader
        : ClipboardReaderImpl<IMaskedBitmap>
    {
        private readonly IClipboardReader<IIccBitmapSource> reader;

        public IccBitmapToMaskedBitmapClipboardReader(
            IClipboardTransaction transaction,
            IClipboardReader<IIccBitmapSource> reader)
            : base(transaction)
        {
            this.reader = reader;
        }

        protected override bool OnIsDataMaybeAvailable()
        {
            return this.reader.IsDataMaybeAvailable();
        }

        protected override IMaskedBitmap? OnMaybeGetDataT()
        {
            using var iccSource = this.reader.MaybeGetData();
            if (iccSource is null)
            {
                return null;
            }

            using var converted = iccSource.CreateColorTransformer<ColorBgra32>();

            return new MaskedBitmap(converted, converted.ColorProfile);
        }

        protected override bool OnTryGetDataIndirect<TResult>(Func<IMaskedBitmap, TResult> callback, out TResult result)
        {
            // Builds a full MaskedBitmap and disposes it once the callback returns, so the
            // callback must not keep it. When there is no data, the result is left at its default
            // and false is returned.
            using var maybeGetDataResult = this.MaybeGetData();

            result = maybeGetDataResult is null ? default! : callback(maybeGetDataResult);

            return maybeGetDataResult is not null;
        }
    }
}
