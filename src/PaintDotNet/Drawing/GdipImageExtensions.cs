using System.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.UI.Media;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace PaintDotNet.Drawing;

internal static partial class GdipImageExtensions
{
    /// <summary>
    /// Creates an <see cref="IBitmapSource"/> that wraps an existing GDI+ <see cref="Image"/>.
    /// </summary>
    /// <param name="gdipImage">The <see cref="Image"/> to wrap.</param>
    /// <remarks>
    /// The contents of <paramref name="gdipImage"/> are shared with the returned
    /// <see cref="IBitmapSource"/>. This means that any changes made to one are reflected
    /// in the other.
    /// </remarks>
    /// <seealso cref="GdipImageBitmapSourceAdapter"/>
    public static IBitmapSource CreateBitmapSourceAdapter(this Image gdipImage) => new GdipImageBitmapSourceAdapter(gdipImage, null);

    /// <summary>
    /// Gets a new <see cref="DeviceBitmap"/> from this instance.
    /// The returned <see cref="DeviceBitmap"/> does not share any state with this instance.
    /// </summary>
    public static DeviceBitmap ToDeviceBitmap(this Image gdipImage)
    {
        return IntoDeviceBitmap(gdipImage, new DeviceBitmap());
    }

    /// <inheritdoc cref="ToDeviceBitmap(Image)"/>
    internal static DeviceBitmap IntoDeviceBitmap(this Image gdipImage, DeviceBitmap deviceBitmap)
    {
        // Kept in a local so that the finally block frees this reference even when assigning
        // BitmapSource throws; the device bitmap keeps whatever it needs.
        IBitmap? sharedBitmap = null;
        try
        {
            switch (gdipImage.PixelFormat)
            {
                case PixelFormat.Format24bppRgb:
                    sharedBitmap = gdipImage.ToImagingBitmap<ColorBgr24>();
                    break;

                // Premultiplied input stays premultiplied so its pixel values are not converted.
                case PixelFormat.Format32bppPArgb:
                    sharedBitmap = gdipImage.ToImagingBitmap<ColorPbgra32>();
                    break;

                case PixelFormat.Format32bppArgb:
                // Any format not listed, including indexed and 16-bit ones, is read as
                // straight-alpha BGRA32.
                default:
                    sharedBitmap = gdipImage.ToImagingBitmap<ColorBgra32>();
                    break;
            }

            deviceBitmap.BitmapSource = sharedBitmap;
        }
        finally
        {
            DisposableUtil.Free(ref sharedBitmap);
        }

        return deviceBitmap;
    }

    /// <summary>
    /// Converts this instance to a new <see cref="IBitmap"/>.
    /// </summary>
    /// <remarks>
    /// The returned <see cref="IBitmap"/> does not share any state with this instance.
    /// </remarks>
    public static IBitmap ToImagingBitmap(this Image gdipImage)
    {
        // Only 24-bit RGB keeps a three-byte layout; every other format becomes BGRA32 so that
        // alpha is preserved.
        if (gdipImage.PixelFormat == PixelFormat.Format24bppRgb)
        {
            return gdipImage.ToImagingBitmap<ColorBgr24>();
        }
        else
        {
            return gdipImage.ToImagingBitmap<ColorBgra32>();
        }
    }

    /// <summary>
    /// Converts this instance to a new <see cref="Icon"/>.
    /// </summary>
    /// <param name="image">The <see cref="Image"/> to use.</param>
    /// <remarks>
    /// <para>
    /// The returned <see cref="Icon"/> does not share any state with this instance.
    /// </para>
    /// <para>
    /// This method will use the alpha channel of pixels when creating the
    /// icon, and converting alpha-aware surfaces to icons often requires a
    /// larger image size -- in particular, 32x32 and 48x48 work well.
    /// </para>
    /// </remarks>
    /// <seealso cref="ToIcon(Image, bool)"/>
    public static Icon ToIcon(this Image image) => image.ToIcon(false);

    /// <summary>
    /// Converts this instance to a new <see cref="Icon"/>.
    /// </summary>
    /// <param name="image">The <see cref="Image"/> to use.</param>
    /// <param name="disposeSource">If <see langword="true"/>, then this method takes ownership of the disposal of <paramref name="image"/>.</param>
    /// <remarks>
    /// <para>
    /// The returned <see cref="Icon"/> does not share any state with this instance.
    /// </para>
    /// <para>
    /// This method will use the alpha channel of pixels when creating the
    /// icon, and converting alpha-aware surfaces to icons often requires a
    /// larger image size -- in particular, 32x32 and 48x48 work well.
    /// </para>
    /// </remarks>
    /// <seealso cref="ToIcon(Image)"/>
    public static Icon ToIcon(this Image image, bool disposeSource)
    {
        Icon result;

        // The surface copies the pixels, so the icon does not depend on the source image staying
        // alive, and the image can be disposed below.
        using (Surface surface = Surface.CopyFromGdipImage(image, false))
        {
            // Straight alpha is requested because icon creation reads the alpha channel of
            // unpremultiplied pixels.
            using (var gdipBitmap = surface.CreateAliasedGdipBitmap(BitmapAlphaMode.Straight))
            {
                using var hIcon = gdipBitmap.GetHiconSafe();
                result = IconUtil.FromHandleSafe(hIcon);
            }
        }

        // The source is disposed only after the icon is fully built, so it is never read after
        // disposal.
        if (disposeSource)
        {
            image.Dispose();
        }

        return result;
    }
}
