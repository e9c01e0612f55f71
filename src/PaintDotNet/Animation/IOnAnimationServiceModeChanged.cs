/*
 * Callback contract with one parameterless method, called when the animation service mode changes.
 */
namespace PaintDotNet.Animation;

internal interface IOnAnimationServiceModeChanged
{
    void OnAnimationServiceModeChanged();
}
