/*
 * Builds a transition from a given interpolator through its single CreateTransition member.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics;

namespace PaintDotNet.Animation;

// Members as forwarded by IAnimationTransitionFactoryProxy.cs.
public interface IAnimationTransitionFactory
    : IObjectRef
{
    IAnimationTransition CreateTransition(IAnimationInterpolator interpolator);
}
