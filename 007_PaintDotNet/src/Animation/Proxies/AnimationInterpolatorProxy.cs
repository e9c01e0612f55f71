using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies
{
    /// <summary>
    /// Holds an interpolator for a transition built from it, and forwards each member to it after
    /// checking that this proxy is not disposed.
    /// </summary>
    internal sealed class AnimationInterpolatorProxy
        : ObjectRefProxy<IAnimationInterpolator>,
          IAnimationInterpolator
    {
        public AnimationInterpolatorProxy(IAnimationInterpolator objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInitialValueAndVelocity(double initialValue, double initialVelocity)
        {
            VerifyNotDisposed();
            InnerRef.SetInitialValueAndVelocity(initialValue, initialVelocity);
        }

        public AnimationSeconds Duration
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Duration;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Duration = value;
            }
        }

        public double FinalValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.FinalValue;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double InterpolateValue(AnimationSeconds offset)
        {
            VerifyNotDisposed();
            return InnerRef.InterpolateValue(offset);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double InterpolateVelocity(AnimationSeconds offset)
        {
            VerifyNotDisposed();
            return InnerRef.InterpolateVelocity(offset);
        }

        public AnimationDependencies InitialValueDependencies
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.InitialValueDependencies;
            }
        }

        public AnimationDependencies InitialVelocityDependencies
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.InitialVelocityDependencies;
            }
        }

        public AnimationDependencies DurationDependencies
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.DurationDependencies;
            }
        }
    }
}
