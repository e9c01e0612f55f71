/*
 * Bundles the destination and source regions of one buffered pixel copy, each with its own offset.
 * The constructor only stores the four values. As a readonly ref struct, it can live only on the
 * stack, and it cannot be changed after it is built.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Memory;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal readonly ref struct CopyPixelsBufferingSlice<TPixelSource, TPixelDst>
    where TPixelSource : unmanaged, INaturalPixelInfo
    where TPixelDst : unmanaged
{
    public RegionPtr<TPixelDst> Destination { get; }

    public Point2Int32 DestinationOffset { get; }

    public RegionPtr<TPixelSource> Source { get; }

    public Point2Int32 SourceOffset { get; }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal CopyPixelsBufferingSlice(
        RegionPtr<TPixelDst> destination,
        Point2Int32 destinationOffset,
        RegionPtr<TPixelSource> source,
        Point2Int32 sourceOffset)
    {
        Destination = destination;
        DestinationOffset = destinationOffset;
        Source = source;
        SourceOffset = sourceOffset;
    }
}
