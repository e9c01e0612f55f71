/*
 * Base for clipboard writers: the public CanAddData and AddData reject null before reaching the
 * abstract On* hooks. The extension methods wrap a bitmap and its optional color profile in a
 * temporary ICC source, which is disposed when the call returns.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Clipboard;

internal abstract class ClipboardWriter
    : IClipboardWriter
    , IInternalImpl
{
    protected abstract bool OnCanAddData(object? data);

    protected abstract void OnAddData(object? data);

    public bool CanAddData(object? data)
    {
        return data is not null && OnCanAddData(data);
    }

    public void AddData(object data)
    {
        Validate.IsNotNull(data);

        // Checking again here means OnAddData, when reached through AddData, only sees data that
        // OnCanAddData accepted; rejected data throws instead of being written.
        if (!CanAddData(data))
        {
            throw new ArgumentException("can't add this data to the clipboard, as per CanAddData()");
        }

        OnAddData(data);
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}

internal static class ClipboardWriterExtensions
{
    public static bool CanAddData(
        this IClipboardWriter<IIccBitmapSource> writer,
        IBitmapSource source,
        IColorProfile? colorProfile)
    {
        using IIccBitmapSource iccSource = IccBitmapSource.Create(source, colorProfile);
        return writer.CanAddData(iccSource);
    }

    public static void AddData(
        this IClipboardWriter<IIccBitmapSource> writer,
        IBitmapSource source,
        IColorProfile? colorProfile)
    {
        using IIccBitmapSource iccSource = IccBitmapSource.Create(source, colorProfile);
        writer.AddData(iccSource);
    }
}
