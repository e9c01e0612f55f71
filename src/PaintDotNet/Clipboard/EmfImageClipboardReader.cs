/*
 * Reads an enhanced metafile from the clipboard transaction. Checking availability only tests
 * whether the native EMF format is present. The indirect path passes the metafile to the callback
 * only after confirming that its GDI+ pixel format maps to an imaging pixel format.
 */
using PaintDotNet.Drawing;
using System;
using System.Drawing.Imaging;

namespace PaintDotNet.Clipboard
{
    internal sealed class EmfImageClipboardReader
        : ClipboardReaderImpl<Metafile>
    {
        public EmfImageClipboardReader(IClipboardTransaction transaction)
            : base(transaction)
        {
        }

        protected override bool OnIsDataMaybeAvailable()
        {
            return Transaction.IsNativeDataPresent(NativeMethods.ClipboardFormatCode.EnhancedMetafile);
        }

        protected override Metafile OnMaybeGetDataT() => Transaction.TryGetEmf();

        protected override bool OnTryGetDataIndirect<TResult>(Func<Metafile, TResult> callback, out TResult result)
        {
            if (MaybeGetData() is not { } image)
            {
                result = default!;
                return false;
            }
#pragma warning disable CA1416 // This call site is reachable on all platforms
            // A metafile whose pixel format has no imaging equivalent is rejected here, with the
            // result left at its default and false returned.
            if (!image.PixelFormat.TryGetImagingPixelFormat(out _))
#pragma warning restore CA1416 // This call site is reachable on all platforms
            {
                result = default!;
                return false;
            }

            result = callback(image);
            return image is not null;
        }
    }
}
