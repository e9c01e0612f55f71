/*
 * Reports whether an animation update changed any variable values.
 */
namespace PaintDotNet.Animation;

internal enum AnimationUpdateResult
{
    NoChange = 0,
    VariablesChanged = 1,
}
