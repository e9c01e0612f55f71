/*
 * Puts an animation storyboard behind a proxy. Each property and method first checks that the
 * proxy is not disposed, then forwards to the wrapped storyboard. The factory builds the proxy
 * from an untyped object reference. Through the proxy, callers add key frames and transitions,
 * hold variables, repeat spans between key frames and set an event handler. They then schedule,
 * finish, conclude or abandon the storyboard. Key frames, statuses, times and InteropErrorInfo
 * results all come from the wrapped storyboard unchanged.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationStoryboardProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc cref="ObjectRefProxyFactory.CreateProxy(IObjectRef, ObjectRefProxyOptions)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The assert applies only to debug builds. In release, the cast throws
        // InvalidCastException for a reference of another type.
        Debug.Assert(objectRef is IAnimationStoryboard);
        return new IAnimationStoryboardProxy((IAnimationStoryboard) objectRef, proxyOptions);
    }
}

internal sealed class IAnimationStoryboardProxy
    : ObjectRefProxy<IAnimationStoryboard>,
      IAnimationStoryboard
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationStoryboardProxy(IAnimationStoryboard objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The storyboard being wrapped is checked once here. After that, only the proxy's own
        // disposed state is checked per call.
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    public AnimationSeconds ElapsedTime
    {
        // ElapsedTime and Status are read live from the wrapped storyboard on every access. The
        // proxy caches neither.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ElapsedTime;
        }
    }

    /// <inheritdoc/>
    public AnimationStoryboardStatus Status
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Status;
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public AnimationKeyFrame AddKeyFrameAfterTransition(IAnimationTransition transition)
    {
        // The returned AnimationKeyFrame comes from the wrapped storyboard. It can later be used
        // as the start or end frame in the key-frame methods below.
        VerifyNotDisposed();
        return InnerRef.AddKeyFrameAfterTransition(transition);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public AnimationKeyFrame AddKeyFrameAtOffset(AnimationKeyFrame existingKeyFrame, AnimationSeconds offset)
    {
        // The existing key frame and the offset are forwarded unchanged. The proxy does not check
        // that the frame belongs to this storyboard.
        VerifyNotDisposed();
        return InnerRef.AddKeyFrameAtOffset(existingKeyFrame, offset);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddTransition(IAnimationVariable variable, IAnimationTransition transition)
    {
        VerifyNotDisposed();
        InnerRef.AddTransition(variable, transition);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddTransitionAtKeyFrame(IAnimationVariable variable, IAnimationTransition transition, AnimationKeyFrame startKeyFrame)
    {
        // The start key frame is passed through as given, along with the variable and transition.
        VerifyNotDisposed();
        InnerRef.AddTransitionAtKeyFrame(variable, transition, startKeyFrame);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddTransitionBetweenKeyFrames(
        IAnimationVariable variable,
        IAnimationTransition transition,
        AnimationKeyFrame startKeyFrame,
        AnimationKeyFrame endKeyFrame)
    {
        VerifyNotDisposed();
        // Both key frames are forwarded in start, end order. Any rule about their relative order
        // is left to the wrapped storyboard.
        InnerRef.AddTransitionBetweenKeyFrames(variable, transition, startKeyFrame, endKeyFrame);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void HoldVariable(IAnimationVariable variable)
    {
        VerifyNotDisposed();
        InnerRef.HoldVariable(variable);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RepeatBetweenKeyFrames(AnimationKeyFrame startKeyFrame, AnimationKeyFrame endKeyFrame, int repetitionCount)
    {
        VerifyNotDisposed();
        // repetitionCount is forwarded without any range check by the proxy.
        InnerRef.RepeatBetweenKeyFrames(startKeyFrame, endKeyFrame, repetitionCount);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetStoryboardEventHandler(IAnimationStoryboardEventHandler handler)
    {
        VerifyNotDisposed();
        // The handler reaches the wrapped storyboard as the same object. The proxy does not wrap
        // it.
        InnerRef.SetStoryboardEventHandler(handler);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryAbandon()
    {
        // TryAbandon and TryConclude report failure through the returned InteropErrorInfo, which
        // the proxy returns without inspecting.
        VerifyNotDisposed();
        return InnerRef.TryAbandon();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryConclude()
    {
        VerifyNotDisposed();
        return InnerRef.TryConclude();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryFinish(AnimationSeconds completionDeadline)
    {
        // The completion deadline is forwarded unchanged to the wrapped storyboard.
        VerifyNotDisposed();
        return InnerRef.TryFinish(completionDeadline);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TrySchedule(AnimationSeconds timeNow, out AnimationSchedulingResult result)
    {
        // Both the returned error info and the scheduling result in the out parameter come
        // straight from the wrapped storyboard.
        VerifyNotDisposed();
        return InnerRef.TrySchedule(timeNow, out result);
    }
}
