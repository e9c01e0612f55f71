/*
 * Wraps an IAnimationVariableChangeHandler in an ObjectRefProxy. The factory casts a general
 * IObjectRef to the handler interface and builds the proxy around it. The proxy forwards each
 * value-change notification unchanged to InnerRef after checking that the proxy itself is not
 * disposed.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationVariableChangeHandlerProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement
        // IAnimationVariableChangeHandler.
        return new IAnimationVariableChangeHandlerProxy((IAnimationVariableChangeHandler)objectRef, proxyOptions);
    }
}

internal sealed class IAnimationVariableChangeHandlerProxy : ObjectRefProxy<IAnimationVariableChangeHandler>, IAnimationVariableChangeHandler
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationVariableChangeHandlerProxy(IAnimationVariableChangeHandler objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped handler rather than the proxy, at construction time.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OnValueChanged(RefCreator<IAnimationStoryboard> storyboard, RefCreator<IAnimationVariable> variable, double newValue, double previousValue)
    {
        // The check comes before InnerRef is touched.
        this.VerifyNotDisposed();
        this.InnerRef.OnValueChanged(storyboard, variable, newValue, previousValue);
    }
}
