using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Options for drawing a sprite batch; the values are those of <c>D2D1_SPRITE_OPTIONS</c>.
/// </summary>
[Flags]
public enum SpriteOptions
{
    None = 0,

    /// <summary>
    /// Sampling is clamped to each sprite's source rectangle, so neighbouring pixels of the atlas
    /// do not bleed in.
    /// </summary>
    ClampToSourceRectangle = 1,
}
