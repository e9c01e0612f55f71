/*
 * Indexes the highlights-and-shadows effect's properties, including whether its input gamma is
 * linear or sRGB.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum HighlightsAndShadowsInputGamma
{
    Linear = 0,
    Srgb = 1,
}

public enum HighlightsAndShadowsProperty
{
    Highlights = 0,
    Shadows = 1,
    Clarity = 2,
    InputGamma = 3,
    MaskBlurRadius = 4,
}
