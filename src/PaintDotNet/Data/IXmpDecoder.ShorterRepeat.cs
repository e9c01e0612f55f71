/*
 * Disposable source of an XMP packet; TryGetXmpPacket can return null.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IXmpDecoder
        : IDisposable
    {
        XmpPacket? TryGetXmpPacket();
    }
}
