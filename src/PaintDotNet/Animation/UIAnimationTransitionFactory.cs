/*
 * Wraps a native Windows Animation transition factory so that a managed interpolator can be turned
 * into a managed transition object. CreateTransition extracts the interpolator's native interface,
 * asks the factory for a transition built on it, and wraps the result through
 * ComObjectRef.CreateRef. All native pointers are held in ComPtr locals that are released when the
 * method returns. As in the other wrappers, a SelfHandle checks for disposal and keeps the object
 * alive during the call, and static factories build wrappers or proxies from typed pointers or
 * from a queried IUnknown.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Animation.Proxies;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Animation;

[ComObjectRefImpl<IUIAnimationTransitionFactory>]
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
internal unsafe class UIAnimationTransitionFactory
    : ComObjectRef,
    IAnimationTransitionFactory
{
    public UIAnimationTransitionFactory(IUIAnimationTransitionFactory* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public IAnimationTransition CreateTransition(IAnimationInterpolator interpolator)
    {
        using var self = AcquireSelfHandle();

        using var spInterpolator = default(ComPtr<IUIAnimationInterpolator>);
        // Throws when the interpolator cannot supply an IUIAnimationInterpolator, before any
        // factory call is made.
        interpolator.GetIUnknown<IUIAnimationInterpolator>(&spInterpolator).ThrowOnError();

        using var spTransition = default(ComPtr<IUIAnimationTransition>);
        // The factory writes the new transition into spTransition; a failed HRESULT throws here
        // and nothing is wrapped.
        self.pUIAnimationTransitionFactory->CreateTransition(spInterpolator, spTransition.GetAddressOf()).ThrowOnError();

        // CreateRef wraps the new transition while spTransition still holds its reference, and the
        // result is passed through NotNull before it is returned as non-nullable.
        return ComObjectRef.CreateRef<IAnimationTransition>(spTransition).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly UIAnimationTransitionFactory self;

        public unsafe IUIAnimationTransitionFactory* pUIAnimationTransitionFactory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IUIAnimationTransitionFactory*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(UIAnimationTransitionFactory self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    internal static unsafe UIAnimationTransitionFactory Create(IUIAnimationTransitionFactory* pObject) => new(pObject);

    internal static unsafe UIAnimationTransitionFactory? TryCreate(IUnknown* pUnknown)
    {
        using var spTyped = default(ComPtr<IUIAnimationTransitionFactory>);

        // Returns null rather than throwing when the object does not implement the factory
        // interface; spTyped releases its reference on return either way.
        return pUnknown->QueryInterface(__uuidof<IUIAnimationTransitionFactory>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IUIAnimationTransitionFactory* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new UIAnimationTransitionFactoryProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spTyped = default(ComPtr<IUIAnimationTransitionFactory>);

        return pUnknown->QueryInterface(__uuidof<IUIAnimationTransitionFactory>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
