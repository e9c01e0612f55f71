using System;

namespace PaintDotNet;

/// <summary>
/// Hints for allocating a surface's memory.
/// </summary>
[Flags]
public enum SurfaceCreationFlags
{
    Default = 0,

    /// <summary>
    /// The caller overwrites every pixel, so the memory need not be zero-filled first.
    /// </summary>
    DoNotZeroFillHint = 1,
}
