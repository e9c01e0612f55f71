/*
 * Lets a transform state how it is rendered: how each input is described, the precision and
 * channel depth of its output buffer, whether its output is cached, and a hint for its instruction
 * count.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("519ae1bd-d19a-420d-b849-364f594776b7")]
    public interface IRenderInfo
        : IObjectRef
    {
        void SetInputDescription(int inputIndex, InputDescription inputDescription);

        void SetOutputBuffer(BufferPrecision bufferPrecision, ChannelDepth channelDepth);

        void SetCached(bool isCached);

        void SetInstructionCountHint(int instructionCount);
    }
}
