namespace PaintDotNet.Imaging.Quantization;

/// <summary>
/// Maps colors to the index of the closest color of a palette. A fully transparent color maps to
/// the palette's transparent entry where it has one; any other color is matched by its BGR value
/// against the opaque entries, by the search that a subclass implements.
/// </summary>
internal abstract partial class PaletteMap
{
    private readonly PaletteTable table;
    private readonly ColorBgr24[] opaqueColors;

    protected PaletteMap(PaletteTable table)
    {
        this.table = table ?? throw new ArgumentNullException(nameof(table));
        this.opaqueColors = table.OpaqueColors.ToArray();
    }

    public PaletteTable Table => this.table;

    /// <summary>
    /// The opaque entries of the palette; an index into them is an index into the palette, since
    /// the transparent entry, if any, comes last.
    /// </summary>
    protected ReadOnlySpan<ColorBgr24> OpaqueColors => this.opaqueColors;

    /// <summary>
    /// The index of the palette entry closest to <paramref name="color"/>. Alpha is taken as either
    /// 0 or 255, as the palette holds no other: a color with alpha 0 maps to the transparent entry
    /// when the palette has one, and a palette with no opaque entry maps every color to its
    /// transparent one.
    /// </summary>
    public byte FindClosestPaletteIndex(ColorBgra32 color)
    {
        byte? transparentIndex = this.table.TransparentIndex;
        if (transparentIndex is byte index && (color.A == 0 || this.opaqueColors.Length == 0))
        {
            return index;
        }

        return OnFindClosestPaletteIndex(color.Bgr);
    }

    /// <summary>
    /// The index, among <see cref="OpaqueColors"/>, of the color closest to <paramref name="target"/>.
    /// </summary>
    protected abstract byte OnFindClosestPaletteIndex(ColorBgr24 target);
}
