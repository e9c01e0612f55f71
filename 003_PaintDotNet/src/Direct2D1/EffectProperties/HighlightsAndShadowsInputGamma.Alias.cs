// The highlights and shadows effect's gamma stands in the EffectProperties namespace beside its
// property indices; the GPU adjustment names it from PaintDotNet.Direct2D1.Effects.
global using HighlightsAndShadowsInputGamma = PaintDotNet.Direct2D1.EffectProperties.HighlightsAndShadowsInputGamma;
