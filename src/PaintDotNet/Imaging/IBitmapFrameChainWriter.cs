/*
 * Adds frames to a chain of a given type; AppendFrameToChain is internal to this assembly, and
 * IsChainTypeSupported reports which types are accepted.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

// Members as forwarded by IBitmapFrameChainWriterProxy.cs.
public interface IBitmapFrameChainWriter
    : IObjectRef
{
    internal IBitmapFrameEncode AppendFrameToChain(BitmapChainType chainType, out IPropertyBag2 encoderOptions);

    bool IsChainTypeSupported(BitmapChainType chainType);
}
