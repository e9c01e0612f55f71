/*
 * Wraps a native Windows Animation storyboard object behind the IAnimationStoryboard interface.
 * Every member first opens a SelfHandle, which checks for disposal and yields the raw
 * IUIAnimationStoryboard pointer, then calls the matching native method. Each member converts
 * managed values to their native forms: AnimationSeconds to double, AnimationKeyFrame to a
 * key-frame pointer, and enums by direct cast. Managed variables, transitions and handlers become
 * native pointers through ComObject.GetIUnknown into ComPtr locals, which release their reference
 * when the member returns. Methods that build the storyboard throw on a failing HRESULT, while the
 * Try methods hand the HRESULT back as InteropErrorInfo. The static factories run QueryInterface
 * and build either the wrapper or a proxy.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Animation.Proxies;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

using UI_ANIMATION_KEYFRAME = global::__MIDL___MIDL_itf_UIAnimation_0000_0002_0003;

namespace PaintDotNet.Animation;

// Wraps a native storyboard. Key frames are the native opaque handles (AnimationKeyFrame holds the
// pointer value; StoryboardStart is the native UI_ANIMATION_KEYFRAME_STORYBOARD_START, -1). Every
// member refuses use after disposal through SelfHandle.
[ComObjectRefImpl<IUIAnimationStoryboard>]
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
internal class UIAnimationStoryboard
    : ComObjectRef,
    IAnimationStoryboard
{
    /// <summary>
    /// The pointer goes to ComObjectRef as a plain IUnknown; the typed pointer is recovered later
    /// by casting DangerousGetNativeObjectNoAddRef in SelfHandle.
    /// </summary>
    public unsafe UIAnimationStoryboard(IUIAnimationStoryboard* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe AnimationSeconds ElapsedTime
    {
        get
        {
            using var self = AcquireSelfHandle();
            double elapsedTime;
            // ThrowOnError turns a failing HRESULT into an exception, so the cast below only ever
            // sees a value the native call wrote.
            self.pUIAnimationStoryboard->GetElapsedTime(&elapsedTime).ThrowOnError();
            return (AnimationSeconds)elapsedTime;
        }
    }

    public unsafe AnimationStoryboardStatus Status
    {
        get
        {
            using var self = AcquireSelfHandle();
            UI_ANIMATION_STORYBOARD_STATUS status;
            self.pUIAnimationStoryboard->GetStatus(&status).ThrowOnError();
            // A plain numeric cast, so AnimationStoryboardStatus has to keep the same numbers as
            // UI_ANIMATION_STORYBOARD_STATUS.
            return (AnimationStoryboardStatus)status;
        }
    }

    public unsafe AnimationKeyFrame AddKeyFrameAfterTransition(IAnimationTransition transition)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IUIAnimationTransition> spTransition = default;
        // The ComPtr receives the pointer and releases it when this method returns, whether the
        // native call succeeds or throws.
        ComObject.GetIUnknown(transition, spTransition.GetAddressOf()).ThrowOnError();
        UI_ANIMATION_KEYFRAME* keyFrame = null;
        self.pUIAnimationStoryboard->AddKeyframeAfterTransition(spTransition.Get(), &keyFrame).ThrowOnError();
        // The handle's pointer value is stored as an nint; ToNative later reads the same bits
        // back, so the key frame passes through managed code unchanged.
        return new AnimationKeyFrame((nint)keyFrame);
    }

    public unsafe AnimationKeyFrame AddKeyFrameAtOffset(AnimationKeyFrame existingKeyFrame, AnimationSeconds offset)
    {
        using var self = AcquireSelfHandle();
        UI_ANIMATION_KEYFRAME* keyFrame = null;
        // Both the existing key frame and the new one travel as raw handles, and the offset is
        // passed as a double number of seconds.
        self.pUIAnimationStoryboard->AddKeyframeAtOffset(ToNative(existingKeyFrame), (double)offset, &keyFrame).ThrowOnError();
        return new AnimationKeyFrame((nint)keyFrame);
    }

    public unsafe void AddTransition(IAnimationVariable variable, IAnimationTransition transition)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IUIAnimationVariable> spVariable = default;
        using ComPtr<IUIAnimationTransition> spTransition = default;
        // The variable is converted before the transition. If either conversion throws, the using
        // declarations still release whatever was already acquired.
        ComObject.GetIUnknown(variable, spVariable.GetAddressOf()).ThrowOnError();
        ComObject.GetIUnknown(transition, spTransition.GetAddressOf()).ThrowOnError();
        self.pUIAnimationStoryboard->AddTransition(spVariable.Get(), spTransition.Get()).ThrowOnError();
    }

    public unsafe void AddTransitionAtKeyFrame(IAnimationVariable variable, IAnimationTransition transition, AnimationKeyFrame startKeyFrame)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IUIAnimationVariable> spVariable = default;
        using ComPtr<IUIAnimationTransition> spTransition = default;
        ComObject.GetIUnknown(variable, spVariable.GetAddressOf()).ThrowOnError();
        ComObject.GetIUnknown(transition, spTransition.GetAddressOf()).ThrowOnError();
        // Same as AddTransition, except that the start is pinned to an existing key frame handle
        // instead of the storyboard's default placement.
        self.pUIAnimationStoryboard->AddTransitionAtKeyframe(spVariable.Get(), spTransition.Get(), ToNative(startKeyFrame)).ThrowOnError();
    }

    public unsafe void AddTransitionBetweenKeyFrames(IAnimationVariable variable, IAnimationTransition transition, AnimationKeyFrame startKeyFrame, AnimationKeyFrame endKeyFrame)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IUIAnimationVariable> spVariable = default;
        using ComPtr<IUIAnimationTransition> spTransition = default;
        ComObject.GetIUnknown(variable, spVariable.GetAddressOf()).ThrowOnError();
        ComObject.GetIUnknown(transition, spTransition.GetAddressOf()).ThrowOnError();
        // The transition runs from the start key frame handle to the end one, and both handles are
        // converted with ToNative.
        self.pUIAnimationStoryboard->AddTransitionBetweenKeyframes(spVariable.Get(), spTransition.Get(), ToNative(startKeyFrame), ToNative(endKeyFrame)).ThrowOnError();
    }

    public unsafe void HoldVariable(IAnimationVariable variable)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IUIAnimationVariable> spVariable = default;
        ComObject.GetIUnknown(variable, spVariable.GetAddressOf()).ThrowOnError();
        // Only the variable is converted; no transition is involved.
        self.pUIAnimationStoryboard->HoldVariable(spVariable.Get()).ThrowOnError();
    }

    /// <summary>
    /// A repetitionCount of -1 (UI_ANIMATION_REPEAT_INDEFINITELY) repeats until the storyboard is
    /// concluded.
    /// </summary>
    public unsafe void RepeatBetweenKeyFrames(AnimationKeyFrame startKeyFrame, AnimationKeyFrame endKeyFrame, int repetitionCount)
    {
        using var self = AcquireSelfHandle();
        // The count goes through unchanged, so the native call checks it and any failure surfaces
        // as an exception.
        self.pUIAnimationStoryboard->RepeatBetweenKeyframes(ToNative(startKeyFrame), ToNative(endKeyFrame), repetitionCount).ThrowOnError();
    }

    /// <summary>
    /// A null handler removes the current one.
    /// </summary>
    public unsafe void SetStoryboardEventHandler(IAnimationStoryboardEventHandler handler)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IUIAnimationStoryboardEventHandler> spHandler = default;
        ComObject.GetIUnknown(handler, spHandler.GetAddressOf()).ThrowOnError();
        // The handler goes through the same GetIUnknown conversion as variables, and the ComPtr
        // releases this method's reference on return.
        self.pUIAnimationStoryboard->SetStoryboardEventHandler(spHandler.Get()).ThrowOnError();
    }

    public unsafe InteropErrorInfo TryAbandon()
    {
        using var self = AcquireSelfHandle();
        // Unlike the building methods, this does not throw on a failing HRESULT; the caller
        // inspects the returned InteropErrorInfo.
        return ToErrorInfo(self.pUIAnimationStoryboard->Abandon());
    }

    public unsafe InteropErrorInfo TryConclude()
    {
        using var self = AcquireSelfHandle();
        return ToErrorInfo(self.pUIAnimationStoryboard->Conclude());
    }

    public unsafe InteropErrorInfo TryFinish(AnimationSeconds completionDeadline)
    {
        using var self = AcquireSelfHandle();
        // The deadline is passed to Finish as a double number of seconds.
        return ToErrorInfo(self.pUIAnimationStoryboard->Finish((double)completionDeadline));
    }

    public unsafe InteropErrorInfo TrySchedule(AnimationSeconds timeNow, out AnimationSchedulingResult result)
    {
        using var self = AcquireSelfHandle();
        // Starts from default so that result is always assigned, even if Schedule fails without
        // writing it.
        UI_ANIMATION_SCHEDULING_RESULT schedulingResult = default;
        HRESULT hr = self.pUIAnimationStoryboard->Schedule((double)timeNow, &schedulingResult);
        // The result is converted before the HRESULT is checked, so callers get a value on both
        // success and failure and should look at the returned error first.
        result = (AnimationSchedulingResult)schedulingResult;
        return ToErrorInfo(hr);
    }

    /// <summary>
    /// AnimationKeyFrame holds just the native handle's value.
    /// </summary>
    private static unsafe UI_ANIMATION_KEYFRAME* ToNative(AnimationKeyFrame keyFrame)
        => (UI_ANIMATION_KEYFRAME*)Unsafe.As<AnimationKeyFrame, nint>(ref keyFrame);

    /// <summary>
    /// Wraps the HRESULT without throwing; every Try method returns its native result through here.
    /// </summary>
    private static InteropErrorInfo ToErrorInfo(HRESULT hr) => new InteropErrorInfo(hr, 0);

    /// <summary>
    /// Every public member begins with this call, so a disposed wrapper fails before any native
    /// pointer is touched.
    /// </summary>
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
        /// Holding the wrapper itself, rather than the pointer, lets Dispose keep it alive and lets
        /// the property read the pointer fresh on each access.
        /// </summary>
        private readonly UIAnimationStoryboard self;

        /// <summary>
        /// This pointer carries no added reference. It is valid only while the handle is in scope.
        /// </summary>
        public unsafe IUIAnimationStoryboard* pUIAnimationStoryboard
        {
            // Reads the pointer from the base class on every access; the pointer is not cached in
            // the struct.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IUIAnimationStoryboard*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(UIAnimationStoryboard self)
        {
            // The check runs before the field is assigned, so a handle never exists for a disposed
            // wrapper.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    /// <summary>
    /// Builds the wrapper directly around the given pointer, without a QueryInterface.
    /// </summary>
    internal static unsafe UIAnimationStoryboard Create(IUIAnimationStoryboard* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support IUIAnimationStoryboard.
    /// </summary>
    internal static unsafe UIAnimationStoryboard? TryCreate(IUnknown* pUnknown)
    {
        // This ComPtr owns the reference that QueryInterface adds and releases it when the method
        // returns, after Create has already built the wrapper.
        using var spTyped = default(ComPtr<IUIAnimationStoryboard>);

        // A failing QueryInterface gives null instead of throwing; the HRESULT itself is
        // discarded.
        return pUnknown->QueryInterface(__uuidof<IUIAnimationStoryboard>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IUIAnimationStoryboard* pObject, ObjectRefProxyOptions proxyOptions)
    {
        // The proxy receives the inner reference, the typed pointer and the options together.
        return new UIAnimationStoryboardProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spTyped = default(ComPtr<IUIAnimationStoryboard>);

        // Same pattern as TryCreate: the reference from QueryInterface lives only until return,
        // and a failure gives null.
        return pUnknown->QueryInterface(__uuidof<IUIAnimationStoryboard>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
