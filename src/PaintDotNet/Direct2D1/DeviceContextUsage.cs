using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// How a device context will be used; the values are those of <c>D2D1_RENDER_TARGET_USAGE</c>.
/// </summary>
[Flags]
public enum DeviceContextUsage
{
    None = 0,

    /// <summary>
    /// The same as <see cref="None"/>: no special usage.
    /// </summary>
    Default = None,

    /// <summary>
    /// Over remote desktop, rendering is done locally and sent as bitmaps.
    /// </summary>
    ForceBitmapRemoting = 1,

    /// <summary>
    /// The context works with GDI through the GDI interop interface.
    /// </summary>
    GdiCompatible = 2,
}
