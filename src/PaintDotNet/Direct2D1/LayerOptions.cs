using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <c>D2D1_LAYER_OPTIONS1</c>.
/// </summary>
[Flags]
public enum LayerOptions
{
    /// <summary>
    /// Flags: the options combine with bitwise OR, and None means no options.
    /// </summary>
    None = 0,
    InitializeFromBackground = 1,
    IgnoreAlpha = 2,
}
