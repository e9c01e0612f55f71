/*
 * Wraps a native Windows Animation transition library COM interface as an
 * IAnimationTransitionLibrary, forwarding each managed factory call to the matching native method.
 * Every factory first takes a SelfHandle, which checks that the wrapper is not disposed and
 * exposes the raw interface pointer. It then lets the native method write a new transition into a
 * local ComPtr, passes the HRESULT to ThrowOnError, and wraps the pointer through
 * ComObjectRef.CreateRef before that ComPtr is released at scope exit. The static Create,
 * TryCreate, CreateProxy and TryCreateProxy build this wrapper or a proxy from a native pointer;
 * the Try forms first query an IUnknown for the interface.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Animation
{
    [ComObjectRefImpl<IUIAnimationTransitionLibrary>]
    internal class UIAnimationTransitionLibrary
        : ComObjectRef
        , IAnimationTransitionLibrary
    {
        /// <summary>
        /// The pointer goes to the base as IUnknown. SelfHandle later casts
        /// DangerousGetNativeObjectNoAddRef back to IUIAnimationTransitionLibrary, so only pointers
        /// of that interface may be passed here.
        /// </summary>
        public unsafe UIAnimationTransitionLibrary(IUIAnimationTransitionLibrary* pObject)
            : base((IUnknown*)pObject)
        {
        }

        public unsafe IAnimationTransition CreateAccelerateDecelerateTransition(
            AnimationSeconds duration,
            double finalValue,
            double accelerationRatio,
            double decelerationRatio)
        {
            // The handle must stay in scope for the whole native call, because its Dispose at
            // method end keeps this wrapper reachable while the raw pointer is in use.
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            // AnimationSeconds is converted explicitly to the double seconds the native method
            // takes. If ThrowOnError throws, no wrapper is created and the using ComPtr is still
            // disposed.
            selfRef.pUIAnimationTransitionLibrary->CreateAccelerateDecelerateTransition(
                (double)duration,
                finalValue,
                accelerationRatio,
                decelerationRatio,
                spTransition.GetAddressOf())
                .ThrowOnError();
            // The transition is wrapped here, while spTransition still holds the reference
            // returned by the native call, since leaving the method disposes spTransition.
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateConstantTransition(AnimationSeconds duration)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            selfRef.pUIAnimationTransitionLibrary->CreateConstantTransition((double)duration, spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateCubicTransition(
            AnimationSeconds duration,
            double finalValue,
            double finalVelocity)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            selfRef.pUIAnimationTransitionLibrary->CreateCubicTransition(
                (double)duration,
                finalValue,
                finalVelocity,
                spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateDiscreteTransition(
            AnimationSeconds delay,
            double finalValue,
            AnimationSeconds hold)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            // Two AnimationSeconds values, delay and hold, are each cast to double, and they are
            // passed on either side of finalValue in the order the native signature takes.
            selfRef.pUIAnimationTransitionLibrary->CreateDiscreteTransition(
                (double)delay,
                finalValue,
                (double)hold,
                spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateInstantaneousTransition(double finalValue)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            selfRef.pUIAnimationTransitionLibrary->CreateInstantaneousTransition(
                finalValue,
                spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateLinearTransition(AnimationSeconds duration, double finalValue)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            selfRef.pUIAnimationTransitionLibrary->CreateLinearTransition(
                (double)duration,
                finalValue,
                spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateLinearTransitionFromSpeed(double speed, double finalValue)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            selfRef.pUIAnimationTransitionLibrary->CreateLinearTransitionFromSpeed(
                speed,
                finalValue,
                spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateParabolicTransitionFromAcceleration(
            double finalValue,
            double finalVelocity,
            double acceleration)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            selfRef.pUIAnimationTransitionLibrary->CreateParabolicTransitionFromAcceleration(
                finalValue,
                finalVelocity,
                acceleration,
                spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateReversalTransition(AnimationSeconds duration)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            selfRef.pUIAnimationTransitionLibrary->CreateReversalTransition((double)duration, spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateSinusoidalTransitionFromRange(
            AnimationSeconds duration,
            double minimumValue,
            double maximumValue,
            AnimationSeconds period,
            AnimationSlope slope)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            // slope is cast by numeric value to UI_ANIMATION_SLOPE, so the AnimationSlope members
            // must keep the same underlying values as the native enum.
            selfRef.pUIAnimationTransitionLibrary->CreateSinusoidalTransitionFromRange(
                (double)duration,
                minimumValue,
                maximumValue,
                (double)period,
                (UI_ANIMATION_SLOPE)slope,
                spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateSinusoidalTransitionFromVelocity(
            AnimationSeconds duration,
            AnimationSeconds period)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            selfRef.pUIAnimationTransitionLibrary->CreateSinusoidalTransitionFromVelocity(
                (double)duration,
                (double)period,
                spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        public unsafe IAnimationTransition CreateSmoothStopTransition(
            AnimationSeconds maximumDuration,
            double finalValue)
        {
            using var selfRef = AcquireSelfHandle();
            using ComPtr<IUIAnimationTransition> spTransition = default;
            selfRef.pUIAnimationTransitionLibrary->CreateSmoothStopTransition(
                (double)maximumDuration,
                finalValue,
                spTransition.GetAddressOf())
                .ThrowOnError();
            return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
        }

        /// <summary>
        /// Callers declare the returned handle with using, so its Dispose runs when their scope
        /// ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// Wraps the pointer directly with no interface check, so the caller must already hold an
        /// IUIAnimationTransitionLibrary pointer.
        /// </summary>
        internal static unsafe UIAnimationTransitionLibrary Create(IUIAnimationTransitionLibrary* pObject) =>
            new UIAnimationTransitionLibrary(pObject);

        internal static unsafe UIAnimationTransitionLibrary? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IUIAnimationTransitionLibrary> spObject = default;
            // QueryInterface fills spObject only on success. The wrapper is built from spObject
            // before spObject releases that reference at method end, and a failed query yields
            // null rather than an exception.
            return pUnknown->QueryInterface(__uuidof<IUIAnimationTransitionLibrary>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? Create(spObject.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IUIAnimationTransitionLibrary* pObject,
            ObjectRefProxyOptions proxyOptions) =>
            new Proxies.UIAnimationTransitionLibraryProxy(innerRef, pObject, proxyOptions);

        internal static unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IUIAnimationTransitionLibrary> spObject = default;
            // Uses the same query as TryCreate, but on success builds a proxy around innerRef
            // instead of a new wrapper.
            return pUnknown->QueryInterface(__uuidof<IUIAnimationTransitionLibrary>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// As a ref struct, the handle cannot be boxed or stored in a field on the heap, so it
        /// cannot outlive the method that acquired it.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly UIAnimationTransitionLibrary self;

            public unsafe IUIAnimationTransitionLibrary* pUIAnimationTransitionLibrary
            {
                // Returns the pointer without adding a reference, so it is valid only while the
                // wrapper holds its own reference. That is why the handle keeps the wrapper alive.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IUIAnimationTransitionLibrary*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(UIAnimationTransitionLibrary self)
            {
                // Because the check runs in the constructor, every member that acquires a handle
                // performs it before touching the native pointer.
                self.VerifyNotDisposed();

                this.self = self;
            }

            /// <summary>
            /// GC.KeepAlive keeps the wrapper reachable up to this point, so it cannot be
            /// collected, nor its finalizer run, while the native call still uses the raw pointer.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }
    }
}
