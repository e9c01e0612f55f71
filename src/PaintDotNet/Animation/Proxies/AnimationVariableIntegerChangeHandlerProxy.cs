/*
 * Wraps an IAnimationVariableIntegerChangeHandler in an ObjectRefProxy for integer-valued change
 * notifications. The factory casts the incoming IObjectRef and builds the proxy. Each call first
 * checks that the proxy is not disposed, then passes the storyboard and variable creators and both
 * integer values through unchanged.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationVariableIntegerChangeHandlerProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // An IObjectRef that does not implement IAnimationVariableIntegerChangeHandler makes this
        // cast throw InvalidCastException.
        return new IAnimationVariableIntegerChangeHandlerProxy((IAnimationVariableIntegerChangeHandler)objectRef, proxyOptions);
    }
}

internal sealed class IAnimationVariableIntegerChangeHandlerProxy : ObjectRefProxy<IAnimationVariableIntegerChangeHandler>, IAnimationVariableIntegerChangeHandler
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationVariableIntegerChangeHandlerProxy(IAnimationVariableIntegerChangeHandler objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the object being wrapped, so construction is refused around a disposed handler.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OnIntegerValueChanged(RefCreator<IAnimationStoryboard> storyboard, RefCreator<IAnimationVariable> variable, int newValue, int previousValue)
    {
        this.VerifyNotDisposed();
        // Arguments reach the inner handler in the same order, new value first.
        this.InnerRef.OnIntegerValueChanged(storyboard, variable, newValue, previousValue);
    }
}
