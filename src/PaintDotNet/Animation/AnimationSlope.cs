/*
 * Direction of an animation curve: increasing or decreasing over time.
 */
namespace PaintDotNet.Animation;

public enum AnimationSlope
{
    Increasing = 0,
    Decreasing = 1,
}
