/*
 * Abstract step that bounds a raw shape lerp before blending.
 */
namespace PaintDotNet.Tools.Gradient;

internal abstract class GradientRepeater
{
    public abstract float BoundLerp(float t);
}
