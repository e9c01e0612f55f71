/*
 * Holds an immutable snapshot of an enhanced metafile header's bounds and frame rectangles, device
 * sizes and record count, all set once by the constructor.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Gdi;

internal readonly struct GdiEnhMetaFileHeader
{
    public readonly RectInt32 BoundsRect;
    public readonly RectInt32 FrameRect;
    public readonly SizeInt32 DeviceSize;
    public readonly SizeInt32 DeviceSizeMillimeters;
    public readonly int RecordCount;

    public GdiEnhMetaFileHeader(RectInt32 boundsRect, RectInt32 frameRect, SizeInt32 deviceSize, SizeInt32 deviceSizeMillimeters, int recordCount)
    {
        this.BoundsRect = boundsRect;
        this.FrameRect = frameRect;
        this.DeviceSize = deviceSize;
        this.DeviceSizeMillimeters = deviceSizeMillimeters;
        this.RecordCount = recordCount;
    }
}
