using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// How a device bitmap is mapped into CPU memory; the values are those of <c>D2D1_MAP_OPTIONS</c>.
/// </summary>
[Flags]
public enum BitmapMapOptions
{
    None = 0,
    Read = 1,
    Write = 2,
    Discard = 4,
}
