/*
 * Puts an animation manager behind a proxy whose properties and methods each call
 * VerifyNotDisposed on the proxy and then forward to the wrapped manager. The factory turns an
 * untyped object reference into this proxy. Callers use it just like the manager: they set an
 * event handler, create variables and storyboards, schedule transitions, call TryUpdate with the
 * current time, and pause, resume or shut down. Results, including InteropErrorInfo values and out
 * parameters, come straight from the wrapped manager with nothing added or translated.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationManagerProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc cref="ObjectRefProxyFactory.CreateProxy(IObjectRef, ObjectRefProxyOptions)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // This check exists only in debug builds. In release, the cast on the next line is what
        // rejects a reference that is not an IAnimationManager, by throwing InvalidCastException.
        Debug.Assert(objectRef is IAnimationManager);
        return new IAnimationManagerProxy((IAnimationManager)objectRef, proxyOptions);
    }
}

internal sealed class IAnimationManagerProxy
    : ObjectRefProxy<IAnimationManager>,
      IAnimationManager
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationManagerProxy(IAnimationManager objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped manager is checked once here. Each later member checks the proxy itself
        // before forwarding.
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    public AnimationMode InitialServiceMode
    {
        // AggressiveInlining is placed on the accessor because the attribute applies to methods,
        // not to the property itself.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The value is read fresh from the wrapped manager on each call. The proxy keeps no
            // copy of it.
            VerifyNotDisposed();

            return InnerRef.InitialServiceMode;
        }
    }

    /// <inheritdoc/>
    public AnimationManagerStatus Status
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
    public void SetManagerEventHandler(IAnimationManagerEventHandler handler)
    {
        // The handler is passed as given. The proxy does not wrap it, so the manager receives
        // exactly the object the caller supplied.
        VerifyNotDisposed();
        InnerRef.SetManagerEventHandler(handler);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryAbandonAllStoryboards()
    {
        // Failures come back as InteropErrorInfo rather than exceptions, and the proxy returns
        // that value without inspecting it.
        VerifyNotDisposed();
        return InnerRef.TryAbandonAllStoryboards();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryCreateAnimationVariable(double initialValue, out IAnimationVariable variable)
    {
        // The disposal check comes before the forward, so on a disposed proxy the out variable is
        // never assigned by the wrapped manager.
        VerifyNotDisposed();
        // Passing the caller's out argument straight through meets C#'s rule that the out
        // parameter is assigned before the method returns, because the wrapped call must assign
        // it.
        return InnerRef.TryCreateAnimationVariable(
            initialValue,
            out variable);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryCreateStoryboard(out IAnimationStoryboard storyboard)
    {
        VerifyNotDisposed();
        return InnerRef.TryCreateStoryboard(out storyboard);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryFinishAllStoryboards(AnimationSeconds completionDeadline)
    {
        // The deadline is forwarded unchanged. Whether finishing happens within it is decided by
        // the wrapped manager.
        VerifyNotDisposed();
        return InnerRef.TryFinishAllStoryboards(completionDeadline);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryPause()
    {
        VerifyNotDisposed();
        return InnerRef.TryPause();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryResume()
    {
        VerifyNotDisposed();
        return InnerRef.TryResume();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryScheduleTransition(
        IAnimationVariable variable,
        IAnimationTransition transition,
        AnimationSeconds timeNow)
    {
        VerifyNotDisposed();
        // The variable, the transition and timeNow go to the wrapped manager in the same order
        // they arrived.
        return InnerRef.TryScheduleTransition(variable, transition, timeNow);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TrySetAnimationMode(AnimationMode mode)
    {
        // The requested mode is forwarded as is. The InitialServiceMode property above is a
        // separate read and is not changed here by the proxy.
        VerifyNotDisposed();
        return InnerRef.TrySetAnimationMode(mode);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryShutdown()
    {
        // Shutdown goes to the wrapped manager. The proxy's own disposed state is not altered by
        // this call.
        VerifyNotDisposed();
        return InnerRef.TryShutdown();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public InteropErrorInfo TryUpdate(AnimationSeconds timeNow, out AnimationUpdateResult result)
    {
        // TryUpdate hands back both the error info and the update result from the wrapped manager
        // unchanged.
        VerifyNotDisposed();
        return InnerRef.TryUpdate(timeNow, out result);
    }
}
