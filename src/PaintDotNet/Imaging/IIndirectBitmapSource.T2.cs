/*
 * Gives access to a region of source pixels and a method that writes that buffer, converted to the
 * destination pixel type, into a region the caller supplies.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

// Members as forwarded by IIndirectBitmapSourceProxy.cs.
public interface IIndirectBitmapSource<TPixelSource, TPixelDst>
    : IObjectRef
    where TPixelSource : unmanaged, INaturalPixelInfo
    where TPixelDst : unmanaged, INaturalPixelInfo
{
    RegionPtr<TPixelSource> SourceBuffer { get; }

    void TransformSourceBuffer(RegionPtr<TPixelDst> dst);
}
