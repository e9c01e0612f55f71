/*
 * Wraps Windows Animation interpolators, transitions, transition factories and transition
 * libraries so managed code can drive them. Every member follows the same sequence. It checks that
 * the wrapper is not disposed, makes the native call through the typed pointer and keeps the
 * wrapper alive until that call returns. It then turns a failing HRESULT into an exception. The
 * factory and the library hand back new transitions wrapped in UIATransition. The reference the
 * native call gives out is released in a finally block whenever one came back, so the wrapper's
 * own reference is the one that lasts.
 */
using System;
using PaintDotNet.Animation;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.Animation
{
    // The constructors and members of the transition wrappers declared in UIA.2.cs: each takes its
    // own reference on the native object (ComObjectRef) and keeps the typed pointer beside it.

    internal partial class UIAInterpolator
    {
        /// <summary>
        /// The base holds the object through its IUnknown view. m_pInterpolator is the same object
        /// seen through the interface whose methods the members below call.
        /// </summary>
        internal unsafe UIAInterpolator(IUIAnimationInterpolator* pInterpolator)
            : base((IUnknown*)pInterpolator)
        {
            m_pInterpolator = pInterpolator;
        }

        public unsafe void SetInitialValueAndVelocity(double initialValue, double initialVelocity)
        {
            // Checked before the pointer is touched, so a disposed wrapper throws instead of
            // calling into a released object.
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pInterpolator->SetInitialValueAndVelocity(initialValue, initialVelocity));
            // Keeps the wrapper reachable until the native call has returned, so the garbage
            // collector cannot reclaim it while its pointer is still in use. Every member below
            // does the same.
            GC.KeepAlive(this);
        }

        public unsafe AnimationSeconds Duration
        {
            get
            {
                VerifyNotDisposed();
                double duration;
                // The value is read back through a local's address. It is wrapped in
                // AnimationSeconds only after ThrowOnError has let the call through.
                NativeUtilities.ThrowOnError(m_pInterpolator->GetDuration(&duration));
                GC.KeepAlive(this);
                return new AnimationSeconds(duration);
            }

            set
            {
                VerifyNotDisposed();
                // AnimationSeconds is converted explicitly to the double seconds the native setter
                // takes.
                NativeUtilities.ThrowOnError(m_pInterpolator->SetDuration((double)value));
                GC.KeepAlive(this);
            }
        }

        public unsafe double FinalValue
        {
            get
            {
                VerifyNotDisposed();
                double value;
                NativeUtilities.ThrowOnError(m_pInterpolator->GetFinalValue(&value));
                GC.KeepAlive(this);
                return value;
            }
        }

        public unsafe double InterpolateValue(AnimationSeconds offset)
        {
            VerifyNotDisposed();
            double value;
            // The offset is passed to the native call as raw seconds.
            NativeUtilities.ThrowOnError(m_pInterpolator->InterpolateValue((double)offset, &value));
            GC.KeepAlive(this);
            return value;
        }

        public unsafe double InterpolateVelocity(AnimationSeconds offset)
        {
            VerifyNotDisposed();
            double velocity;
            NativeUtilities.ThrowOnError(m_pInterpolator->InterpolateVelocity((double)offset, &velocity));
            GC.KeepAlive(this);
            return velocity;
        }

        /// <summary>
        /// Each of these three properties makes the full native query and keeps one of its three
        /// answers.
        /// </summary>
        public AnimationDependencies InitialValueDependencies => GetDependencies(0);

        public AnimationDependencies InitialVelocityDependencies => GetDependencies(1);

        public AnimationDependencies DurationDependencies => GetDependencies(2);

        // The native call answers all three at once: 0 picks the initial value's, 1 the initial
        // velocity's, 2 the duration's.
        private unsafe AnimationDependencies GetDependencies(int which)
        {
            VerifyNotDisposed();
            // There is room for all three answers on the stack because the native method writes
            // every one of them. The properties pass only 0, 1 and 2, which index these three
            // entries.
            UI_ANIMATION_DEPENDENCIES* deps = stackalloc UI_ANIMATION_DEPENDENCIES[3];
            NativeUtilities.ThrowOnError(m_pInterpolator->GetDependencies(&deps[0], &deps[1], &deps[2]));
            GC.KeepAlive(this);
            // The native enum value is cast straight to AnimationDependencies, so the two enums
            // must keep matching values.
            return (AnimationDependencies)deps[which];
        }
    }

    internal partial class UIATransition
    {
        internal unsafe UIATransition(IUIAnimationTransition* pTransition)
            : base((IUnknown*)pTransition)
        {
            m_pTransition = pTransition;
        }

        public unsafe AnimationSeconds Duration
        {
            get
            {
                VerifyNotDisposed();
                double duration;
                NativeUtilities.ThrowOnError(m_pTransition->GetDuration(&duration));
                GC.KeepAlive(this);
                return new AnimationSeconds(duration);
            }
        }

        /// <summary>
        /// S_OK: known; S_FALSE: not known; a failure code throws.
        /// </summary>
        public unsafe bool IsDurationKnown
        {
            get
            {
                VerifyNotDisposed();
                // The result is held rather than passed to ThrowOnError at once, because the
                // success code itself is the answer.
                int hr = m_pTransition->IsDurationKnown();
                GC.KeepAlive(this);
                NativeUtilities.ThrowOnError(hr);
                // S_FALSE is a success code, so it passes ThrowOnError and comes out as false
                // here.
                return hr == HRESULT.S_OK;
            }
        }

        /// <summary>
        /// A transition already in a storyboard answers IsDurationKnown with UI_E_STORYBOARD_ACTIVE.
        /// </summary>
        public unsafe bool IsStoryboardActive
        {
            get
            {
                VerifyNotDisposed();
                // This is the same native query as IsDurationKnown, read for a different answer.
                int hr = m_pTransition->IsDurationKnown();
                GC.KeepAlive(this);
                // Checked before ThrowOnError because this failure code means true here. Any other
                // failure still throws, and any success code gives false.
                if (hr == HRESULT.UI_E_STORYBOARD_ACTIVE)
                {
                    return true;
                }

                NativeUtilities.ThrowOnError(hr);
                return false;
            }
        }

        public unsafe void SetInitialValue(double value)
        {
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pTransition->SetInitialValue(value));
            GC.KeepAlive(this);
        }

        public unsafe void SetInitialVelocity(double velocity)
        {
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pTransition->SetInitialVelocity(velocity));
            GC.KeepAlive(this);
        }
    }

    internal partial class UIATransitionFactory
    {
        internal unsafe UIATransitionFactory(IUIAnimationTransitionFactory* pTransitionFactory)
            : base((IUnknown*)pTransitionFactory)
        {
            m_pTransitionFactory = pTransitionFactory;
        }

        public unsafe IAnimationTransition CreateTransition(IAnimationInterpolator interpolator)
        {
            VerifyNotDisposed();
            // Both pointers start null so the finally block releases only what was actually
            // obtained, including when an earlier step throws.
            IUIAnimationInterpolator* pInterpolator = null;
            IUIAnimationTransition* pTransition = null;
            try
            {
                // Gets the interpolator's native interface with a reference this method owns and
                // releases in the finally block.
                NativeUtilities.ThrowOnError(interpolator.GetIUnknown<IUIAnimationInterpolator>(&pInterpolator));
                // Throws when creation fails or hands back a null transition, so a UIATransition
                // is never built around null.
                NativeUtilities.ThrowOnErrorOrNull(
                    m_pTransitionFactory->CreateTransition(pInterpolator, &pTransition),
                    null,
                    pTransition);
                // The wrapper takes a reference of its own; the one handed out here is released below.
                return new UIATransition(pTransition);
            }
            finally
            {
                if (pTransition != null)
                {
                    pTransition->Release();
                }

                if (pInterpolator != null)
                {
                    pInterpolator->Release();
                }

                // Placed in finally so the factory stays reachable through the native call even
                // when something throws.
                GC.KeepAlive(this);
            }
        }
    }

    internal partial class UIATransitionLibrary
    {
        internal unsafe UIATransitionLibrary(IUIAnimationTransitionLibrary* pTransitionLibrary)
            : base((IUnknown*)pTransitionLibrary)
        {
            m_pTransitionLibrary = pTransitionLibrary;
        }

        public unsafe IAnimationTransition CreateAccelerateDecelerateTransition(AnimationSeconds duration, double finalValue, double accelerationRatio, double decelerationRatio)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            // Like every creation method here, it passes the result code and whatever pointer came
            // back to WrapTransition without checking either itself.
            HRESULT hr = m_pTransitionLibrary->CreateAccelerateDecelerateTransition((double)duration, finalValue, accelerationRatio, decelerationRatio, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateConstantTransition(AnimationSeconds duration)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            HRESULT hr = m_pTransitionLibrary->CreateConstantTransition((double)duration, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateCubicTransition(AnimationSeconds duration, double finalValue, double finalVelocity)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            HRESULT hr = m_pTransitionLibrary->CreateCubicTransition((double)duration, finalValue, finalVelocity, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateDiscreteTransition(AnimationSeconds delay, double finalValue, AnimationSeconds hold)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            HRESULT hr = m_pTransitionLibrary->CreateDiscreteTransition((double)delay, finalValue, (double)hold, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateInstantaneousTransition(double finalValue)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            HRESULT hr = m_pTransitionLibrary->CreateInstantaneousTransition(finalValue, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateLinearTransition(AnimationSeconds duration, double finalValue)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            HRESULT hr = m_pTransitionLibrary->CreateLinearTransition((double)duration, finalValue, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateLinearTransitionFromSpeed(double speed, double finalValue)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            HRESULT hr = m_pTransitionLibrary->CreateLinearTransitionFromSpeed(speed, finalValue, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateParabolicTransitionFromAcceleration(double finalValue, double finalVelocity, double acceleration)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            HRESULT hr = m_pTransitionLibrary->CreateParabolicTransitionFromAcceleration(finalValue, finalVelocity, acceleration, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateReversalTransition(AnimationSeconds duration)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            HRESULT hr = m_pTransitionLibrary->CreateReversalTransition((double)duration, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateSinusoidalTransitionFromRange(AnimationSeconds duration, double minimumValue, double maximumValue, AnimationSeconds period, AnimationSlope slope)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            // The slope is cast from one enum to the other, so AnimationSlope must keep
            // UI_ANIMATION_SLOPE's values.
            HRESULT hr = m_pTransitionLibrary->CreateSinusoidalTransitionFromRange((double)duration, minimumValue, maximumValue, (double)period, (UI_ANIMATION_SLOPE)slope, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateSinusoidalTransitionFromVelocity(AnimationSeconds duration, AnimationSeconds period)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            HRESULT hr = m_pTransitionLibrary->CreateSinusoidalTransitionFromVelocity((double)duration, (double)period, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        public unsafe IAnimationTransition CreateSmoothStopTransition(AnimationSeconds maximumDuration, double finalValue)
        {
            VerifyNotDisposed();
            IUIAnimationTransition* pTransition = null;
            HRESULT hr = m_pTransitionLibrary->CreateSmoothStopTransition((double)maximumDuration, finalValue, &pTransition);
            return WrapTransition(hr, pTransition);
        }

        /// <summary>
        /// Throws on a failed call; otherwise the wrapper takes a reference of its own and the one
        /// handed out by the library is released.
        /// </summary>
        private unsafe IAnimationTransition WrapTransition(HRESULT hr, IUIAnimationTransition* pTransition)
        {
            try
            {
                // Runs before the wrapper is built, so a failed code or a null pointer throws and
                // no UIATransition is made for it.
                NativeUtilities.ThrowOnErrorOrNull(hr, null, pTransition);
                return new UIATransition(pTransition);
            }
            finally
            {
                // Releases the library's reference even when the check above threw, so a pointer
                // returned along with a failure code is still let go.
                if (pTransition != null)
                {
                    pTransition->Release();
                }

                GC.KeepAlive(this);
            }
        }
    }
}
