/*
 * Wraps an IRenderInfo so configuration calls made on the proxy reach the wrapped render info
 * through InnerRef. The factory builds the proxy from a general IObjectRef. Each of the four
 * setters forwards its arguments unchanged, and nothing is stored or checked in the proxy.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class RenderInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException if objectRef is not an IRenderInfo.
            return new RenderInfoProxy((IRenderInfo)objectRef, proxyOptions);
        }
    }

    public class RenderInfoProxy
        : ObjectRefProxy<IRenderInfo>
        , IRenderInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RenderInfoProxy(IRenderInfo objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetCached(bool isCached)
        {
            this.InnerRef.SetCached(isCached);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInputDescription(int inputIndex, InputDescription inputDescription)
        {
            // The proxy does not range-check inputIndex; any limit comes from the wrapped render
            // info.
            this.InnerRef.SetInputDescription(inputIndex, inputDescription);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInstructionCountHint(int instructionCount)
        {
            this.InnerRef.SetInstructionCountHint(instructionCount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOutputBuffer(BufferPrecision bufferPrecision, ChannelDepth channelDepth)
        {
            this.InnerRef.SetOutputBuffer(bufferPrecision, channelDepth);
        }
    }
}
