using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies
{
    /// <summary>
    /// Holds an interpolator for a transition built from it; the interpolator interface has no
    /// members of its own to forward.
    /// </summary>
    internal sealed class AnimationInterpolatorProxy
        : ObjectRefProxy<IAnimationInterpolator>,
          IAnimationInterpolator
    {
        public AnimationInterpolatorProxy(IAnimationInterpolator objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }
    }
}
