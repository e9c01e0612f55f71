/*
 * Rounding choices, nearest, floor or ceiling, applied to animation variables.
 */
namespace PaintDotNet.Animation;

internal enum AnimationRoundingMode
{
    Nearest = 0,
    Floor = 1,
    Ceiling = 2
}
