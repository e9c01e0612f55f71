using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Animation.Proxies;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Animation;

/// <summary>
/// Wraps a native interpolator of the animation manager (one the manager made, or one of the
/// program's own interpolators seen through its COM wrapper). It is mostly handed to the transition
/// factory, which builds a transition from it; its members forward to the native interpolator.
/// </summary>
[ComObjectRefImpl<IUIAnimationInterpolator>]
internal class UIAnimationInterpolator
    : ComObjectRef,
    IAnimationInterpolator
{
    public unsafe UIAnimationInterpolator(IUIAnimationInterpolator* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe void SetInitialValueAndVelocity(double initialValue, double initialVelocity)
    {
        using var self = AcquireSelfHandle();
        self.pUIAnimationInterpolator->SetInitialValueAndVelocity(initialValue, initialVelocity).ThrowOnError();
    }

    public unsafe AnimationSeconds Duration
    {
        get
        {
            using var self = AcquireSelfHandle();
            double duration;
            self.pUIAnimationInterpolator->GetDuration(&duration).ThrowOnError();
            return (AnimationSeconds)duration;
        }

        set
        {
            using var self = AcquireSelfHandle();
            self.pUIAnimationInterpolator->SetDuration((double)value).ThrowOnError();
        }
    }

    public unsafe double FinalValue
    {
        get
        {
            using var self = AcquireSelfHandle();
            double value;
            self.pUIAnimationInterpolator->GetFinalValue(&value).ThrowOnError();
            return value;
        }
    }

    public unsafe double InterpolateValue(AnimationSeconds offset)
    {
        using var self = AcquireSelfHandle();
        double value;
        self.pUIAnimationInterpolator->InterpolateValue((double)offset, &value).ThrowOnError();
        return value;
    }

    public unsafe double InterpolateVelocity(AnimationSeconds offset)
    {
        using var self = AcquireSelfHandle();
        double velocity;
        self.pUIAnimationInterpolator->InterpolateVelocity((double)offset, &velocity).ThrowOnError();
        return velocity;
    }

    public AnimationDependencies InitialValueDependencies => GetDependencies().InitialValue;

    public AnimationDependencies InitialVelocityDependencies => GetDependencies().InitialVelocity;

    public AnimationDependencies DurationDependencies => GetDependencies().Duration;

    /// <summary>
    /// The native call answers all three at once; each property picks its own.
    /// </summary>
    private unsafe (AnimationDependencies InitialValue, AnimationDependencies InitialVelocity, AnimationDependencies Duration) GetDependencies()
    {
        using var self = AcquireSelfHandle();
        UI_ANIMATION_DEPENDENCIES initialValue;
        UI_ANIMATION_DEPENDENCIES initialVelocity;
        UI_ANIMATION_DEPENDENCIES duration;
        self.pUIAnimationInterpolator->GetDependencies(&initialValue, &initialVelocity, &duration).ThrowOnError();
        return ((AnimationDependencies)initialValue, (AnimationDependencies)initialVelocity, (AnimationDependencies)duration);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// Scoped access to the native pointer. It throws if the wrapper is disposed, and keeps the
    /// wrapper alive for the whole native call.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly UIAnimationInterpolator self;

        /// <summary>
        /// Borrowed pointer with no added reference.
        /// </summary>
        public unsafe IUIAnimationInterpolator* pUIAnimationInterpolator
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IUIAnimationInterpolator*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(UIAnimationInterpolator self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    internal static unsafe UIAnimationInterpolator Create(IUIAnimationInterpolator* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support IUIAnimationInterpolator.
    /// </summary>
    internal static unsafe UIAnimationInterpolator? TryCreate(IUnknown* pUnknown)
    {
        using var spTyped = default(ComPtr<IUIAnimationInterpolator>);

        return pUnknown->QueryInterface(__uuidof<IUIAnimationInterpolator>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IUIAnimationInterpolator* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new UIAnimationInterpolatorProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spTyped = default(ComPtr<IUIAnimationInterpolator>);

        return pUnknown->QueryInterface(__uuidof<IUIAnimationInterpolator>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
