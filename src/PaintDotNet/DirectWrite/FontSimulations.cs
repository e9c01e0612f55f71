using System;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// The simulations applied to a font face to make it look bold or oblique; values equal the native DWRITE_FONT_SIMULATIONS.
/// </summary>
[Flags]
public enum FontSimulations
{
    None = 0,
    Bold = 0x1,
    Oblique = 0x2,
}
