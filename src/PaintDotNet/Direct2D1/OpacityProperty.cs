/*
 * Single property key, Opacity, with the implicit value 0.
 */
namespace PaintDotNet.Direct2D1;

public enum OpacityProperty
{
    Opacity,
}
