using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Png;

namespace PaintDotNet.Clipboard
{
    internal sealed partial class PngIccBitmapClipboardWriter
    {
        /// <summary>
        /// The bitmap in a pixel format the PNG encoder writes directly, still tagged with its own
        /// colour context: PNG carries the profile, so only the format changes.
        /// </summary>
        private static IIccBitmapSource ConvertToPngCompatibleFormat(IIccBitmapSource source)
        {
            return LibPngHelpers.ConvertToPngCompatibleFormat(source, source.ColorContext);
        }
    }
}
