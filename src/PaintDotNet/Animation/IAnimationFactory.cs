/*
 * Factory contract for the manager, timer and transition objects of an animation.
 */
namespace PaintDotNet.Animation;

internal interface IAnimationFactory
{
    IAnimationManager CreateManager();

    IAnimationTimer CreateTimer();

    IAnimationTransitionFactory CreateTransitionFactory();

    IAnimationTransitionLibrary CreateTransitionLibrary();
}
