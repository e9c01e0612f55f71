/*
 * Exposes the native Windows Animation manager as an IAnimationManager. Each member takes a
 * SelfHandle, calls through its borrowed pointer, and then either throws on failure (Status,
 * SetManagerEventHandler) or returns the HRESULT as InteropErrorInfo. Outgoing native variables
 * and storyboards are wrapped with ComObjectRef.CreateRef. Incoming wrappers (handler, variable,
 * transition) are unwrapped with ComObject.GetIUnknown into local ComPtrs, which release their
 * references when the method returns. The static Create, TryCreate, CreateProxy and TryCreateProxy
 * build the wrapper or its proxy from a raw pointer.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Animation.Proxies;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Animation;

// Wraps the native animation manager. The Try members report the native HRESULT instead of
// throwing; every member refuses use after disposal through SelfHandle.
[ComObjectRefImpl<IUIAnimationManager>]
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
internal class UIAnimationManager
    : ComObjectRef,
    IAnimationManager
{
    /// <summary>
    /// The typed pointer is stored through the base as IUnknown; SelfHandle casts it back to
    /// IUIAnimationManager for each call.
    /// </summary>
    public unsafe UIAnimationManager(IUIAnimationManager* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// The native manager starts in the system-default animation mode until SetAnimationMode is
    /// called.
    /// </summary>
    public AnimationMode InitialServiceMode => AnimationMode.SystemDefault;

    public unsafe AnimationManagerStatus Status
    {
        get
        {
            // Unlike the Try members, a failing GetStatus throws here instead of being reported.
            using var self = AcquireSelfHandle();
            UI_ANIMATION_MANAGER_STATUS status;
            self.pUIAnimationManager->GetStatus(&status).ThrowOnError();
            return (AnimationManagerStatus)status;
        }
    }

    /// <summary>
    /// A null handler removes the current one.
    /// </summary>
    public unsafe void SetManagerEventHandler(IAnimationManagerEventHandler handler)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IUIAnimationManagerEventHandler> spHandler = default;
        // If the handler cannot be turned into its native interface pointer, this throws before
        // the manager's handler is touched.
        ComObject.GetIUnknown(handler, spHandler.GetAddressOf()).ThrowOnError();
        self.pUIAnimationManager->SetManagerEventHandler(spHandler.Get()).ThrowOnError();
    }

    public unsafe InteropErrorInfo TryAbandonAllStoryboards()
    {
        using var self = AcquireSelfHandle();
        return ToErrorInfo(self.pUIAnimationManager->AbandonAllStoryboards());
    }

    public unsafe InteropErrorInfo TryCreateAnimationVariable(double initialValue, out IAnimationVariable variable)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IUIAnimationVariable> spVariable = default;
        // On success spVariable holds the new native variable; it is wrapped here, and the local
        // reference is released when the using ends.
        HRESULT hr = self.pUIAnimationManager->CreateAnimationVariable(initialValue, spVariable.GetAddressOf());
        // The out value is null when the call failed.
        variable = hr.SUCCEEDED ? ComObjectRef.CreateRef<IAnimationVariable>(spVariable.Get()) : null!;
        return ToErrorInfo(hr);
    }

    public unsafe InteropErrorInfo TryCreateStoryboard(out IAnimationStoryboard storyboard)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IUIAnimationStoryboard> spStoryboard = default;
        HRESULT hr = self.pUIAnimationManager->CreateStoryboard(spStoryboard.GetAddressOf());
        // As with variables, the out value is null when CreateStoryboard fails, so callers must
        // check the returned error info first.
        storyboard = hr.SUCCEEDED ? ComObjectRef.CreateRef<IAnimationStoryboard>(spStoryboard.Get()) : null!;
        return ToErrorInfo(hr);
    }

    public unsafe InteropErrorInfo TryFinishAllStoryboards(AnimationSeconds completionDeadline)
    {
        using var self = AcquireSelfHandle();
        return ToErrorInfo(self.pUIAnimationManager->FinishAllStoryboards((double)completionDeadline));
    }

    public unsafe InteropErrorInfo TryPause()
    {
        using var self = AcquireSelfHandle();
        return ToErrorInfo(self.pUIAnimationManager->Pause());
    }

    public unsafe InteropErrorInfo TryResume()
    {
        using var self = AcquireSelfHandle();
        return ToErrorInfo(self.pUIAnimationManager->Resume());
    }

    public unsafe InteropErrorInfo TryScheduleTransition(IAnimationVariable variable, IAnimationTransition transition, AnimationSeconds timeNow)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IUIAnimationVariable> spVariable = default;
        using ComPtr<IUIAnimationTransition> spTransition = default;

        // Each step runs only if the previous one succeeded. If the variable cannot be unwrapped,
        // the transition is not unwrapped and ScheduleTransition is not called, so the first
        // failing HRESULT is the one reported.
        HRESULT hr = ComObject.GetIUnknown(variable, spVariable.GetAddressOf());
        if (hr.SUCCEEDED)
        {
            hr = ComObject.GetIUnknown(transition, spTransition.GetAddressOf());
        }

        if (hr.SUCCEEDED)
        {
            hr = self.pUIAnimationManager->ScheduleTransition(spVariable.Get(), spTransition.Get(), (double)timeNow);
        }

        return ToErrorInfo(hr);
    }

    /// <summary>
    /// S_FALSE (the mode was already set) is a success.
    /// </summary>
    public unsafe InteropErrorInfo TrySetAnimationMode(AnimationMode mode)
    {
        using var self = AcquireSelfHandle();
        // The cast passes the managed enum value straight through, so AnimationMode must keep the
        // native numbering.
        return ToErrorInfo(self.pUIAnimationManager->SetAnimationMode((UI_ANIMATION_MODE)mode));
    }

    public unsafe InteropErrorInfo TryShutdown()
    {
        using var self = AcquireSelfHandle();
        return ToErrorInfo(self.pUIAnimationManager->Shutdown());
    }

    public unsafe InteropErrorInfo TryUpdate(AnimationSeconds timeNow, out AnimationUpdateResult result)
    {
        using var self = AcquireSelfHandle();
        // updateResult starts as default, so result has a defined value even when Update fails. It
        // is assigned whatever hr is, so read it only after checking the returned info.
        UI_ANIMATION_UPDATE_RESULT updateResult = default;
        HRESULT hr = self.pUIAnimationManager->Update((double)timeNow, &updateResult);
        result = (AnimationUpdateResult)updateResult;
        return ToErrorInfo(hr);
    }

    /// <summary>
    /// Success codes and failure codes alike are carried unchanged; the caller decides what counts
    /// as an error.
    /// </summary>
    private static InteropErrorInfo ToErrorInfo(HRESULT hr) => new InteropErrorInfo(hr, 0);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// Scoped access to the native pointer. The constructor throws if the wrapper is disposed.
    /// Dispose keeps the wrapper reachable until the handle's scope ends.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        /// <summary>
        /// Holding the wrapper here lets Dispose pass it to GC.KeepAlive, so it stays reachable
        /// until the handle's scope ends.
        /// </summary>
        private readonly UIAnimationManager self;

        /// <summary>
        /// This pointer carries no added reference. It is valid only while the handle is in scope.
        /// </summary>
        public unsafe IUIAnimationManager* pUIAnimationManager
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IUIAnimationManager*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(UIAnimationManager self)
        {
            // The check runs before the field is set, so a disposed wrapper never yields a handle.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    internal static unsafe UIAnimationManager Create(IUIAnimationManager* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support IUIAnimationManager.
    /// </summary>
    internal static unsafe UIAnimationManager? TryCreate(IUnknown* pUnknown)
    {
        using var spTyped = default(ComPtr<IUIAnimationManager>);

        // A successful QueryInterface leaves an added reference in spTyped, which the using
        // releases after Create returns. A failed query yields null instead of an exception.
        return pUnknown->QueryInterface(__uuidof<IUIAnimationManager>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IUIAnimationManager* pObject, ObjectRefProxyOptions proxyOptions)
    {
        // The proxy keeps innerRef as proxyOptions direct and releases it before the native
        // manager is released.
        return new UIAnimationManagerProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spTyped = default(ComPtr<IUIAnimationManager>);

        // Works like TryCreate, but returns a proxy around innerRef; null again means the
        // interface is unsupported.
        return pUnknown->QueryInterface(__uuidof<IUIAnimationManager>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
