/*
 * Wraps a native Windows Animation transition. It reports whether the duration is known, whether a
 * storyboard is active and what the duration is, and it sets the starting value and velocity. Each
 * member goes through a SelfHandle that checks the wrapper is not disposed and keeps it alive
 * across the native call, and failed HRESULTs are turned into exceptions. The static Create and
 * TryCreate factories and their proxy counterparts build wrappers from a typed pointer or from an
 * IUnknown queried for the transition interface. They yield null when the query fails.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Animation.Proxies;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Animation;

[ComObjectRefImpl<IUIAnimationTransition>]
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
internal class UIAnimationTransition
    : ComObjectRef,
    IAnimationTransition
{
    public unsafe UIAnimationTransition(IUIAnimationTransition* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe bool IsDurationKnown
    {
        get
        {
            using var self = AcquireSelfHandle();
            var hr = self.pUIAnimationTransition->IsDurationKnown();
            hr.ThrowOnError();
            // Failures have already thrown, so S_OK gives true and another success code, such as
            // S_FALSE, gives false.
            return hr == HRESULT.S_OK;
        }
    }

    public unsafe bool IsStoryboardActive
    {
        get
        {
            using var self = AcquireSelfHandle();
            // This is the same IsDurationKnown call as in the property above; here its result is
            // examined only for the storyboard-active code.
            var hr = self.pUIAnimationTransition->IsDurationKnown();

            // This failure code is tested before ThrowOnError so that it becomes true instead of
            // an exception. Any other failure still throws, and any success code yields false.
            if (hr == HRESULT.UI_E_STORYBOARD_ACTIVE)
            {
                return true;
            }
            else
            {
                hr.ThrowOnError();
                return false;
            }
        }
    }

    public unsafe AnimationSeconds Duration
    {
        get
        {
            using var self = AcquireSelfHandle();
            double duration;
            self.pUIAnimationTransition->GetDuration(&duration).ThrowOnError();
            // The native duration is a double count of seconds, converted here to
            // AnimationSeconds.
            return (AnimationSeconds)duration;
        }
    }

    public unsafe void SetInitialValue(double value)
    {
        using var self = AcquireSelfHandle();
        // The value goes straight to the native transition; if the call is rejected, ThrowOnError
        // surfaces it as an exception.
        self.pUIAnimationTransition->SetInitialValue(value).ThrowOnError();
    }

    public unsafe void SetInitialVelocity(double velocity)
    {
        using var self = AcquireSelfHandle();
        self.pUIAnimationTransition->SetInitialVelocity(velocity).ThrowOnError();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly UIAnimationTransition self;

        public unsafe IUIAnimationTransition* pUIAnimationTransition
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IUIAnimationTransition*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(UIAnimationTransition self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    internal static unsafe UIAnimationTransition Create(IUIAnimationTransition* pObject) => new(pObject);

    internal static unsafe UIAnimationTransition? TryCreate(IUnknown* pUnknown)
    {
        using var spTyped = default(ComPtr<IUIAnimationTransition>);

        return pUnknown->QueryInterface(__uuidof<IUIAnimationTransition>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IUIAnimationTransition* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new UIAnimationTransitionProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        // The queried reference lives only until the method returns; CreateProxy is handed the raw
        // pointer while that reference is still held.
        using var spTyped = default(ComPtr<IUIAnimationTransition>);

        return pUnknown->QueryInterface(__uuidof<IUIAnimationTransition>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
