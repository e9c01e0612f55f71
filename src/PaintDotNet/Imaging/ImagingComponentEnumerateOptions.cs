/*
 * Flags that widen or narrow component enumeration; combine with bitwise OR.
 */
using System;

namespace PaintDotNet.Imaging;

[Flags]
public enum ImagingComponentEnumerateOptions
{
    Default = 0,
    // The name that ImagingFactoryWrapper and PixelFormatInfo use.
    None = Default,
    /// <summary>
    /// 0x80000000 exceeds int.MaxValue, so it needs an unchecked cast into the int-backed enum.
    /// </summary>
    Disabled = unchecked((int)0x80000000),
    Unsigned = 0x40000000,
    BuiltInOnly = 0x20000000,
    Refresh = 0x1,
    /// <summary>
    /// Aliases share values with Disabled and Unsigned.
    /// </summary>
    IncludeDisabled = Disabled,
    IncludeUntrusted = Unsigned,
}
