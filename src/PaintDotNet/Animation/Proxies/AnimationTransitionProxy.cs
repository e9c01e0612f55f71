/*
 * Wraps an IAnimationTransition. Every member first calls VerifyNotDisposed and only then forwards
 * to InnerRef, the reference held by the ObjectRefProxy base. Derived transition classes inherit
 * this forwarding unchanged.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies
{
    /// <summary>
    /// The base of the public transitions: owns the wrapped IAnimationTransition and forwards each
    /// member to it after checking that this proxy is not disposed.
    /// </summary>
    public abstract class AnimationTransitionProxy
        : ObjectRefProxy<IAnimationTransition>,
          IAnimationTransition
    {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can derive from this public
        /// class.
        /// </summary>
        internal AnimationTransitionProxy(IAnimationTransition objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public AnimationSeconds Duration
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The disposal check runs before InnerRef is touched, in every member alike.
                VerifyNotDisposed();
                return InnerRef.Duration;
            }
        }

        public bool IsDurationKnown
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsDurationKnown;
            }
        }

        public bool IsStoryboardActive
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsStoryboardActive;
            }
        }

        /// <summary>
        /// The setters follow the same check-then-forward order and keep no state of their own in
        /// the proxy.
        /// </summary>
        public void SetInitialValue(double value)
        {
            VerifyNotDisposed();
            InnerRef.SetInitialValue(value);
        }

        public void SetInitialVelocity(double velocity)
        {
            VerifyNotDisposed();
            InnerRef.SetInitialVelocity(velocity);
        }
    }
}
