using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an exception caused when trying to render a glyph image
/// file format that cannot be rendered over the intended background.
/// </summary>
/// <remarks>
/// Example: An alpha-mask texture to render a colored font, or trying to render a color bitmap to a background that cannot perform the correct composite.
/// </remarks>
public sealed class InvalidGlyphImageException
    : Direct2D1Exception
{
    /// <summary>
    /// Every constructor tags the exception with Direct2D1Error.InvalidGlyphImage, so handlers can
    /// match on the code.
    /// </summary>
    public InvalidGlyphImageException()
        : base(Direct2D1Error.InvalidGlyphImage)
    {
    }

    public InvalidGlyphImageException(string message)
        : base(Direct2D1Error.InvalidGlyphImage, message)
    {
    }

    public InvalidGlyphImageException(Exception innerException)
        : base(Direct2D1Error.InvalidGlyphImage, innerException)
    {
    }

    public InvalidGlyphImageException(string message, Exception innerException)
        : base(Direct2D1Error.InvalidGlyphImage, message, innerException)
    {
    }
}
