namespace PaintDotNet.Imaging.Png
{
    internal static partial class LibPngHelpers
    {
        /// <summary>
        /// The source in the format the PNG encoder writes it from (see
        /// LibPngBitmapFrameEncode.GetFormatInfo: RGB or RGBA of 8 or 16 bits, grey or palette),
        /// with the given colour context: only the format changes, not the colour space.
        /// </summary>
        public static IIccBitmapSource ConvertToPngCompatibleFormat(IBitmapSource source, IColorContext? colorContext)
        {
            PixelFormat encodingFormat = LibPngBitmapFrameEncode.GetFormatInfo(source.PixelFormat).EncodingFormat;
            using IBitmapSource converted = source.PixelFormat == encodingFormat
                ? source.CreateRef()
                : source.CreateFormatConverter(in encodingFormat);
            return IccBitmapSource.Create(converted, colorContext);
        }
    }
}
