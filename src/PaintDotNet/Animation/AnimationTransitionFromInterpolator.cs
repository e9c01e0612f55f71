/*
 * Builds a transition from a caller-supplied interpolator. The factory creates the underlying
 * transition, and a second proxy keeps the interpolator so that Interpolator can hand it back and
 * Dispose can release it before the base cleans up.
 */
using PaintDotNet.Animation.Proxies;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation
{
    public sealed class AnimationTransitionFromInterpolator
        : AnimationTransition
    {
        private AnimationInterpolatorProxy interpolator;

        public IAnimationInterpolator Interpolator
        {
            get { return this.interpolator.InnerRef; }
        }

        public AnimationTransitionFromInterpolator(IAnimationInterpolator interpolator)
            : this(AnimationService.Instance, interpolator)
        {
        }

        internal AnimationTransitionFromInterpolator(IAnimationTransitionFactory factory, IAnimationInterpolator interpolator)
            : base(factory.CreateTransition(interpolator))
        {
            // The interpolator proxy is made with ObjectRefProxyOptions.None, not the Default used
            // for the transition proxy.
            this.interpolator = new AnimationInterpolatorProxy(interpolator, ObjectRefProxyOptions.None);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The interpolator is freed only on explicit disposal. The base call below runs in
                // both cases.
                DisposableUtil.Free(ref this.interpolator);
            }

            base.Dispose(disposing);
        }
    }
}
