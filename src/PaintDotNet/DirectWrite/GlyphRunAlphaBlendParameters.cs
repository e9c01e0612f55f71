namespace PaintDotNet.DirectWrite;

/// <summary>
/// The values to blend a glyph run's alpha texture with: the gamma, the contrast enhancement and
/// the ClearType level that GetAlphaBlendParameters gives for the rendering parameters used.
/// </summary>
internal readonly struct GlyphRunAlphaBlendParameters
{
    public float Gamma { get; }

    public float EnhancedContrast { get; }

    /// <summary>0 blends as grayscale, 1 at full ClearType.</summary>
    public float ClearTypeLevel { get; }

    public GlyphRunAlphaBlendParameters(float gamma, float enhancedContrast, float clearTypeLevel)
    {
        Gamma = gamma;
        EnhancedContrast = enhancedContrast;
        ClearTypeLevel = clearTypeLevel;
    }
}
