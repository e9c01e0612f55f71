using System.Collections.Generic;

namespace PaintDotNet.Imaging;

/// <summary>
/// Denotes a read-only list of colors. Supports implicit color space conversion.
/// </summary>
public interface IManagedColorList
    : IReadOnlyList<ManagedColor>,
      IInternalImpl
{
    /// <summary>
    /// The color space that elements are stored in.
    /// </summary>
    IColorContext ColorContext { get; }

    /// <summary>
    /// Retrieves a list of colors, that are encoded as RGBA128 float and in the requested color
    /// context.
    /// </summary>
    /// <param name="dstColorContext">
    /// A non-null des color context for the resulting list of colors, or <see langword="null"/>
    /// to request tha the color is returned in the underlying list's color context.
    /// </param>
    IReadOnlyList<ColorRgba128Float> GetColors(IColorContext dstColorContext);
}
