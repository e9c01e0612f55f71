using System;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// A run of glyphs of one font face and size, over spans of the caller's memory (DWRITE_GLYPH_RUN):
/// one index and one advance per glyph, and either no offsets or one per glyph. A ref struct: the
/// spans are read in place for the duration of a call, so whoever keeps a run copies it first.
/// </summary>
public readonly ref struct GlyphRun
{
    public IFontFace FontFace { get; }
    public float FontEmSize { get; }
    public ReadOnlySpan<ushort> GlyphIndices { get; }
    public ReadOnlySpan<float> GlyphAdvances { get; }
    public ReadOnlySpan<GlyphOffset> GlyphOffsets { get; }
    public bool IsSideways { get; }
    public int BidiLevel { get; }

    public GlyphRun(
        IFontFace fontFace,
        float fontEmSize,
        ReadOnlySpan<ushort> glyphIndices,
        ReadOnlySpan<float> glyphAdvances,
        ReadOnlySpan<GlyphOffset> glyphOffsets,
        bool isSideways,
        int bidiLevel)
    {
        this.FontFace = fontFace;
        this.FontEmSize = fontEmSize;
        this.GlyphIndices = glyphIndices;
        this.GlyphAdvances = glyphAdvances;
        this.GlyphOffsets = glyphOffsets;
        this.IsSideways = isSideways;
        this.BidiLevel = bidiLevel;
    }

    /// <summary>
    /// Throws before anything is pinned for a native call when the run is inconsistent: no font
    /// face, a different count of advances than of indices, or offsets given but not one per glyph.
    /// </summary>
    public void Validate()
    {
        if (this.FontFace is null)
        {
            throw new ArgumentNullException(nameof(FontFace));
        }

        if (this.GlyphAdvances.Length != this.GlyphIndices.Length)
        {
            throw new ArgumentException("GlyphAdvances.Length must equal GlyphIndices.Length");
        }

        if (!this.GlyphOffsets.IsEmpty && this.GlyphOffsets.Length != this.GlyphIndices.Length)
        {
            throw new ArgumentException("GlyphOffsets must be empty or have the same length as GlyphIndices");
        }
    }

    /// <summary>
    /// As <see cref="Validate()"/>, and the description's cluster map, when it has text, must point
    /// at glyphs of this run.
    /// </summary>
    public void Validate(in GlyphRunDescription glyphRunDescription)
    {
        Validate();

        ReadOnlySpan<ushort> clusterMap = glyphRunDescription.ClusterMap;
        for (int i = 0; i < clusterMap.Length; ++i)
        {
            if (clusterMap[i] >= this.GlyphIndices.Length)
            {
                throw new ArgumentException("each ClusterMap entry of the description must be less than the glyph count");
            }
        }
    }
}
