/*
 * Untyped tile-cached masked source exposing its wrapped source and tile edge as a base-two
 * exponent.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal interface ITileCachedMaskedBitmapSource
        : IMaskedBitmapSource
    {
        int TileEdgeLog2 { get; }

        IMaskedBitmapSource Source { get; }
    }
}
