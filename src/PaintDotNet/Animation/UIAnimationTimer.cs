/*
 * Wraps a native Windows Animation timer so callers can read and toggle whether it runs and read
 * its current time. Each member fetches the native pointer through a short-lived SelfHandle, which
 * first checks that the wrapper is not disposed and keeps it reachable until the call ends. Failed
 * HRESULTs become exceptions. Static factories either wrap a pointer already typed as the timer
 * interface or query an IUnknown for it, returning null when the query fails; the proxy factories
 * do the same to build a proxy around another object reference.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Animation.Proxies;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Animation;

[ComObjectRefImpl<IUIAnimationTimer>]
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
internal class UIAnimationTimer
    : ComObjectRef,
    IAnimationTimer
{
    public unsafe UIAnimationTimer(IUIAnimationTimer* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe bool IsEnabled
    {
        get
        {
            using var self = AcquireSelfHandle();
            var hr = self.pUIAnimationTimer->IsEnabled();
            hr.ThrowOnError();
            // ThrowOnError has already rejected failures, so only success codes reach here: S_OK
            // means enabled, and any other success code, such as S_FALSE, means disabled.
            return hr == HRESULT.S_OK;
        }

        set
        {
            using var self = AcquireSelfHandle();
            (value ? self.pUIAnimationTimer->Enable() : self.pUIAnimationTimer->Disable()).ThrowOnError();
        }
    }

    public unsafe AnimationSeconds Time
    {
        get
        {
            using var self = AcquireSelfHandle();
            double time;
            // GetTime writes the timer's current time as a double count of seconds, which is then
            // converted to AnimationSeconds.
            self.pUIAnimationTimer->GetTime(&time).ThrowOnError();
            return (AnimationSeconds)time;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly UIAnimationTimer self;

        public unsafe IUIAnimationTimer* pUIAnimationTimer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IUIAnimationTimer*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(UIAnimationTimer self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    internal static unsafe UIAnimationTimer Create(IUIAnimationTimer* pObject) => new(pObject);

    internal static unsafe UIAnimationTimer? TryCreate(IUnknown* pUnknown)
    {
        // The ComPtr releases its reference when the method returns on either branch; Create
        // receives the raw pointer while that reference is still held.
        using var spTyped = default(ComPtr<IUIAnimationTimer>);

        return pUnknown->QueryInterface(__uuidof<IUIAnimationTimer>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IUIAnimationTimer* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new UIAnimationTimerProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spTyped = default(ComPtr<IUIAnimationTimer>);

        return pUnknown->QueryInterface(__uuidof<IUIAnimationTimer>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
