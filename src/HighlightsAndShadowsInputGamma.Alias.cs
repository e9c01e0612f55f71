global using HighlightsAndShadowsInputGamma = PaintDotNet.Direct2D1.EffectProperties.HighlightsAndShadowsInputGamma; // the GPU adjustment names it from PaintDotNet.Direct2D1.Effects
