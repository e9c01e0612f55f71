using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1;

public static partial class DeviceContextExtensions
{
    /// <summary>
    /// Creates an image of a bitmap source (see <see cref="BitmapImage"/>), at the precision the
    /// device context gives bitmap-backed images. The source's pixels are in
    /// <paramref name="bitmapColorContext"/>'s space (null: the device context's).
    /// </summary>
    public static IBitmapImage CreateImageFromBitmap(
        this IDeviceContext deviceContext,
        IBitmapSource bitmap,
        IDeviceColorContext? bitmapColorContext = null,
        BitmapImageOptions options = BitmapImageOptions.Default)
    {
        return deviceContext.CreateImageFromBitmap(bitmap, bitmapColorContext, deviceContext.GetBitmapImagePrecision(), options);
    }

    /// <summary>
    /// Creates an image of a bitmap source (see <see cref="BitmapImage"/>) whose buffers have the
    /// given precision (Unknown: chosen from the source's format and the steps that run).
    /// </summary>
    public static IBitmapImage CreateImageFromBitmap(
        this IDeviceContext deviceContext,
        IBitmapSource bitmap,
        IDeviceColorContext? bitmapColorContext,
        BufferPrecision precision,
        BitmapImageOptions options = BitmapImageOptions.Default)
    {
        return BitmapImage.Create(deviceContext, bitmap, bitmapColorContext, precision, options);
    }
}
