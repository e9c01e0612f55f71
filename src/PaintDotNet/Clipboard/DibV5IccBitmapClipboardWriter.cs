/*
 * Writes an ICC bitmap to the clipboard transaction as native data after converting it to a DIB
 * V5-compatible format. The check and the write each convert the input again and dispose the
 * converted source on return. The parallel-copy flag from the constructor is passed through to
 * CreateDibV5.
 */
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;

namespace PaintDotNet.Clipboard;

internal sealed class DibV5IccBitmapClipboardWriter(
    IClipboardTransaction transaction,
    bool allowParallelizedCopy = false
)
    : ClipboardWriterImpl<IIccBitmapSource>(transaction)
{
    private readonly bool allowParallelizedCopy = allowParallelizedCopy;

    protected override bool OnCanAddData(IIccBitmapSource data)
    {
        using IIccBitmapSource dataConverted = DibV5Helpers.ConvertToDibV5CompatibleFormat(data);

        return DibV5Helpers.CanCreateDibV5(dataConverted.PixelFormat, dataConverted.Size);
    }

    protected override void OnAddData(IIccBitmapSource data)
    {
        using IIccBitmapSource dataConverted = DibV5Helpers.ConvertToDibV5CompatibleFormat(data);

        DibV5Helpers.CreateDibV5(
            dataConverted,
            (formatID, dataSize, dataCallback) =>
            {
                Transaction.AddNativeData(
                    formatID,
                    dataSize,
                    dataCallback.Invoke);
            },
            allowParallelizedCopy);
    }
}
