namespace PaintDotNet.Imaging.Quantization;

internal abstract partial class PaletteMap
{
    /// <summary>
    /// A map that searches the palette linearly and remembers the answer for each color it has
    /// seen, as images repeat their colors many times.
    /// </summary>
    public static PaletteMap Create(PaletteTable table)
    {
        return new CachingPaletteMap(new LinearSearchPaletteMap(table));
    }
}
