/*
 * Reads the size and pixel format of a bitmap from a native clipboard format into a metadata
 * record. The native data is inspected only inside the TryGetNativeData callback, and what is read
 * there is kept in a record that outlives it.
 */
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Clipboard;

internal sealed class DibV5BitmapMetadataClipboardReader(IClipboardTransaction transaction)
    : ClipboardReaderImpl<ClipboardImageMetadata>(transaction)
{
    protected override bool OnIsDataMaybeAvailable()
        => Transaction.IsNativeDataPresent(17u);

    protected override ClipboardImageMetadata? OnMaybeGetDataT()
    {
        ClipboardImageMetadata? result = null;

        // Returns null both when the format is missing and when its info can't be read, because
        // result stays null unless TryGetBitmapV5Info succeeds.
        if (Transaction.TryGetNativeData(
            17u,
            data =>
            {
                SizeInt32 size = default;
                PixelFormat pixelFormat = default;
                if (DibV5Helpers.TryGetBitmapV5Info(
                    data,
                    out size,
                    out pixelFormat))
                {
                    result = new()
                    {
                        PixelFormat = pixelFormat,
                        Size = size
                    };
                }
            })
            && result is not null)
        {
            return result;
        }

        return null;
    }
}
