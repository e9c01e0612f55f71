/*
 * Transform node with two settings of its own: the precision and channel depth of its output
 * buffer, and whether its output is cached.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("1a799d8a-69f7-4e4c-9fed-437ccc6684cc")]
    public interface IConcreteTransform
        : ITransformNode
    {
        void SetOutputBuffer(
            BufferPrecision bufferPrecision,
            ChannelDepth channelDepth);

        void SetCached(bool isCached);
    }
}
