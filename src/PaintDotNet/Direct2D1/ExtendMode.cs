/*
 * Chooses how sampling outside an image's bounds behaves: clamp, wrap or mirror.
 */
namespace PaintDotNet.Direct2D1;

public enum ExtendMode
{
    Clamp = 0,
    Wrap = 1,
    Mirror = 2
}
