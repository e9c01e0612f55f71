using PaintDotNet.Imaging;
using GdipPixelFormat = System.Drawing.Imaging.PixelFormat;

namespace PaintDotNet.Drawing
{
    internal static class GdipPixelFormatExtensions
    {
        /// <summary>
        /// The GDI+ pixel format whose memory layout is the same as this one's, so pixels can be
        /// copied between the two without conversion: 24 and 32 bpp BGR, and 32 bpp BGRA straight
        /// or premultiplied. Any other format (GDI+ 64 bpp uses a different value range, and its
        /// 8 bpp formats are indexed) throws UnsupportedPixelFormatException.
        /// </summary>
        public static GdipPixelFormat GetGdipPixelFormat(this in PixelFormat pixelFormat)
        {
            if (pixelFormat == PixelFormats.Bgra32)
            {
                return GdipPixelFormat.Format32bppArgb;
            }
            else if (pixelFormat == PixelFormats.Pbgra32)
            {
                return GdipPixelFormat.Format32bppPArgb;
            }
            else if (pixelFormat == PixelFormats.Bgr32)
            {
                return GdipPixelFormat.Format32bppRgb;
            }
            else if (pixelFormat == PixelFormats.Bgr24)
            {
                return GdipPixelFormat.Format24bppRgb;
            }

            throw new UnsupportedPixelFormatException($"{pixelFormat} has no GDI+ pixel format with the same layout");
        }

        /// <summary>
        /// The imaging pixel format with the same memory layout as this GDI+ one (the converse of
        /// <see cref="GetGdipPixelFormat"/>); other formats throw UnsupportedPixelFormatException.
        /// </summary>
        public static PixelFormat GetImagingPixelFormat(this GdipPixelFormat pixelFormat)
        {
            switch (pixelFormat)
            {
                case GdipPixelFormat.Format32bppArgb:
                    return PixelFormats.Bgra32;

                case GdipPixelFormat.Format32bppPArgb:
                    return PixelFormats.Pbgra32;

                case GdipPixelFormat.Format32bppRgb:
                    return PixelFormats.Bgr32;

                case GdipPixelFormat.Format24bppRgb:
                    return PixelFormats.Bgr24;
            }

            throw new UnsupportedPixelFormatException($"{pixelFormat} has no imaging pixel format with the same layout");
        }

        /// <summary>
        /// The non-throwing form of <see cref="GetImagingPixelFormat"/>: false for a GDI+ format
        /// without an imaging format of the same layout.
        /// </summary>
        public static bool TryGetImagingPixelFormat(this GdipPixelFormat pixelFormat, out PixelFormat result)
        {
            switch (pixelFormat)
            {
                case GdipPixelFormat.Format32bppArgb:
                case GdipPixelFormat.Format32bppPArgb:
                case GdipPixelFormat.Format32bppRgb:
                case GdipPixelFormat.Format24bppRgb:
                    result = pixelFormat.GetImagingPixelFormat();
                    return true;
            }

            result = default;
            return false;
        }

        public static bool HasAlpha(this GdipPixelFormat pixelFormat)
        {
            return System.Drawing.Image.IsAlphaPixelFormat(pixelFormat);
        }
    }
}
