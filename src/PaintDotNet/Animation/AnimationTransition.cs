/*
 * Base for the transition wrappers here, holding the underlying IAnimationTransition through the
 * proxy base. Only code that can reach the internal constructor can derive from it.
 */
using PaintDotNet.Animation.Proxies;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation
{
    public abstract class AnimationTransition : AnimationTransitionProxy
    {
        internal AnimationTransition(IAnimationTransition objectRef, ObjectRefProxyOptions proxyOptions = ObjectRefProxyOptions.Default)
            : base(objectRef, proxyOptions)
        {
        }
    }
}
