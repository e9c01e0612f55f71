/*
 * Extends visual property metadata with layout flags. Each constructor that takes
 * FrameworkPropertyMetadataOptions passes only the render-related bits to the base class and keeps
 * the full set for the AffectsMeasure and AffectsArrange queries.
 */
namespace PaintDotNet.UI;

internal sealed class FrameworkPropertyMetadata
    : VisualPropertyMetadata
{
    /// <summary>
    /// Stays zero when a constructor without flags is used, so both Affects properties then return
    /// false.
    /// </summary>
    private readonly FrameworkPropertyMetadataOptions flags;

    private static VisualPropertyMetadataOptions GetVisualPropertyMetadataOptions(FrameworkPropertyMetadataOptions flags)
    {
        // For example, AffectsMeasure | AffectsRender reaches the base as the AffectsRender bit
        // alone, while AffectsMeasure stays in flags; the cast keeps the masked bits' numeric
        // value.
        return (VisualPropertyMetadataOptions)(flags & (FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsParentRender));
    }

    public FrameworkPropertyMetadata(object defaultValue)
        : base(defaultValue)
    {
    }

    public FrameworkPropertyMetadata(
        object defaultValue,
        FrameworkPropertyMetadataOptions flags)
        : base(defaultValue, GetVisualPropertyMetadataOptions(flags))
    {
        this.flags = flags;
    }

    public FrameworkPropertyMetadata(
        object defaultValue,
        PropertyChangedCallback propertyChangedCallback)
        : base(defaultValue, propertyChangedCallback)
    {
    }

    public FrameworkPropertyMetadata(
        object defaultValue,
        FrameworkPropertyMetadataOptions flags,
        PropertyChangedCallback propertyChangedCallback)
        : base(defaultValue, GetVisualPropertyMetadataOptions(flags), propertyChangedCallback)
    {
        this.flags = flags;
    }

    public FrameworkPropertyMetadata(
        object defaultValue,
        PropertyChangedCallback? propertyChangedCallback,
        SubPropertyChangedCallback? subPropertyChangedCallback,
        CoerceValueCallback? coerceValueCallback)
        : base(defaultValue, propertyChangedCallback, subPropertyChangedCallback, coerceValueCallback)
    {
    }

    public FrameworkPropertyMetadata(
        object defaultValue,
        FrameworkPropertyMetadataOptions flags,
        PropertyChangedCallback? propertyChangedCallback,
        SubPropertyChangedCallback? subPropertyChangedCallback,
        CoerceValueCallback? coerceValueCallback)
        : base(
            defaultValue,
            GetVisualPropertyMetadataOptions(flags),
            propertyChangedCallback,
            subPropertyChangedCallback,
            coerceValueCallback)
    {
        this.flags = flags;
    }

    /// <summary>
    /// The mask-and-compare returns true only when the AffectsArrange bit is present in flags.
    /// </summary>
    public bool AffectsArrange => (this.flags & FrameworkPropertyMetadataOptions.AffectsArrange) == FrameworkPropertyMetadataOptions.AffectsArrange;

    public bool AffectsMeasure => (this.flags & FrameworkPropertyMetadataOptions.AffectsMeasure) == FrameworkPropertyMetadataOptions.AffectsMeasure;
}
