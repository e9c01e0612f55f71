/*
 * Reads a bitmap with its ICC color profile from a native clipboard format. The source built from
 * the native data lives only inside the TryGetNativeData callback, so callers receive what their
 * callback returns; OnMaybeGetDataT passes ToBitmap so its result outlives the callback.
 */
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;

namespace PaintDotNet.Clipboard;

internal sealed class DibV5IccBitmapClipboardReader(IClipboardTransaction transaction)
    : ClipboardReaderImpl<IIccBitmapSource>(transaction)
{
    protected override bool OnIsDataMaybeAvailable()
        => Transaction.IsNativeDataPresent(17u);

    protected override IIccBitmapSource? OnMaybeGetDataT()
    {
        TryGetDataIndirect(
            iccSource => iccSource.ToBitmap(), 
            out IIccBitmapSource? result);

        return result;
    }

    protected override bool OnTryGetDataIndirect<TResult>(
        Func<IIccBitmapSource, TResult> callback,
        out TResult? result)
        where TResult : class
    {
        TResult? callbackResult = null;

        bool success = Transaction.TryGetNativeData(
            17u,
            data =>
            {
                bool success = PaintDotNet.Gdi.DibV5Helpers.TryCreateDibV5IccBitmapSource(data, out IIccBitmapSource? iccSource);

                // The source is disposed in the finally block even when the callback throws.
                try
                {
                    if (success)
                    {
                        callbackResult = callback(iccSource!);
                    }
                }
                finally
                {
                    iccSource?.Dispose();
                }
            });

        result = callbackResult;
        // A callback that returns null also counts as failure.
        return success && result is not null;
    }
}
