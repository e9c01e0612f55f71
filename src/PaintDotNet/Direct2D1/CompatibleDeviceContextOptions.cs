using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Options for a device context made compatible with another one; the values are those of
/// <c>D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS</c>.
/// </summary>
[Flags]
public enum CompatibleDeviceContextOptions
{
    None = 0,

    /// <summary>
    /// The new context works with GDI through the GDI interop interface.
    /// </summary>
    GdiCompatible = 1,
}
