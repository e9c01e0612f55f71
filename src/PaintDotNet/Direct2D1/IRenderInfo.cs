/*
 * Lets a transform tell the renderer about caching of its output, the description of each input by
 * index, an instruction count hint and the output buffer format; every member is a setter.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1RenderInfo"/>.
/// </summary>
[NativeInterface<ID2D1RenderInfo>]
[PreferDerivedInterface<IDrawInfo>]
[PreferDerivedInterface<IComputeInfo>]
public interface IRenderInfo
    : IObjectRef,
      IInternalImpl
{
    void SetCached(bool isCached);
    void SetInputDescription(int inputIndex, InputDescription description);
    void SetInstructionCountHint(int instructionCount);
    void SetOutputBuffer(BufferPrecision bufferPrecision, ChannelDepth channelDepth);
}
