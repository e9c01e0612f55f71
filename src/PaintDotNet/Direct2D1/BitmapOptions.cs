using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// How a device bitmap may be used; the values are those of <c>D2D1_BITMAP_OPTIONS</c>.
/// </summary>
[Flags]
public enum BitmapOptions
{
    None = 0,

    /// <summary>
    /// The bitmap can be the target of a device context.
    /// </summary>
    Target = 1,

    /// <summary>
    /// The bitmap cannot be drawn or used as an effect input (for example a CPU-readable bitmap).
    /// </summary>
    CannotDraw = 2,

    /// <summary>
    /// The bitmap can be mapped for reading on the CPU; needs <see cref="CannotDraw"/>.
    /// </summary>
    CpuRead = 4,

    /// <summary>
    /// The bitmap works with GDI through the GDI interop render target.
    /// </summary>
    GdiCompatible = 8,
}
