/*
 * Holds one constant, -1, used as an indefinite repeat count.
 */
namespace PaintDotNet.Animation;

internal static class AnimationRepeat
{
    public const int Indefinitely = -1;
}
