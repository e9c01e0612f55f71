/*
 * Maps the filter option to a libpng filter: Default gives null, Adaptive gives the all-filters
 * value, and any undefined value throws.
 */
using PaintDotNet.Native.LibPng;

namespace PaintDotNet.Imaging.Png;

internal static class PngFilterOptionExtensions
{
    public static LibPngFilter? ToLibPngFilter(this PngFilterOption filterOption)
    {
        return filterOption switch
        {
            PngFilterOption.Default => null,
            PngFilterOption.None => LibPngFilter.None,
            PngFilterOption.Sub => LibPngFilter.Sub,
            PngFilterOption.Up => LibPngFilter.Up,
            PngFilterOption.Average => LibPngFilter.Average,
            PngFilterOption.Paeth => LibPngFilter.Paeth,
            PngFilterOption.Adaptive => LibPngFilter.All,
            _ => throw filterOption.InvalidEnumArgumentException(nameof(filterOption)),
        };
    }
}
