/*
 * Gives, for each chain type, a count of chained frames through GetChainedFrameCount and each
 * frame by index.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

// Members as forwarded by IBitmapFrameChainReaderProxy.cs.
public interface IBitmapFrameChainReader
    : IObjectRef
{
    IBitmapFrameDecode GetChainedFrame(BitmapChainType chainType, int index);

    int GetChainedFrameCount(BitmapChainType chainType);
}
