/*
 * Defines the edge-detection effect's property indices and its choice of Sobel or Prewitt
 * operator.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum EdgeDetectionMode
{
    Sobel = 0,
    Prewitt = 1,
}

public enum EdgeDetectionProperty
{
    Strength = 0,
    BlurRadius = 1,
    Mode = 2,
    OverlayEdges = 3,
    AlphaMode = 4,
}
