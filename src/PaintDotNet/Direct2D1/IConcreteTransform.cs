/*
 * Wraps a Direct2D transform node that can be cached and given an output buffer precision and
 * channel depth; blend and border transforms derive from it.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1ConcreteTransform>]
[PreferDerivedInterface<IBlendTransform>]
[PreferDerivedInterface<IBorderTransform>]
public interface IConcreteTransform
    : ITransformNode
{
    void SetCached(bool isCached);
    void SetOutputBuffer(BufferPrecision bufferPrecision, ChannelDepth channelDepth);
}
