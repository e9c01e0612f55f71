/*
 * Disposable sink that commits a single XMP packet per call.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IXmpEncoder
        : IDisposable
    {
        void CommitXmpPacket(XmpPacket xmpPacket);
    }
}
