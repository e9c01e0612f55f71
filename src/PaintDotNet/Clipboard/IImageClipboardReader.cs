/*
 * A clipboard reader of masked surfaces that can also report the image size.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Clipboard
{
    internal interface IImageClipboardReader
        : IClipboardReader<MaskedSurface>,
          IInternalImpl
    {
        SizeInt32? TryGetImageSize();
    }
}
