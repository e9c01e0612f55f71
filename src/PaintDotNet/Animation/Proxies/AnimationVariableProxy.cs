/*
 * Wraps an IAnimationVariable in an ObjectRefProxy so callers work through the proxy instead of
 * the variable itself. The factory casts a general IObjectRef and constructs the proxy, whose
 * constructor checks the wrapped variable. Every property getter and method then checks the
 * proxy's own disposal state before passing straight through to InnerRef with the same arguments
 * and return value. The proxy holds no values of its own. Unlike the handler proxies, this class
 * is not sealed.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationVariableProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement IAnimationVariable.
        return new IAnimationVariableProxy((IAnimationVariable)objectRef, proxyOptions);
    }
}

internal class IAnimationVariableProxy : ObjectRefProxy<IAnimationVariable>, IAnimationVariable
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationVariableProxy(IAnimationVariable objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped variable; later calls check the proxy itself.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    /// <summary>
    /// The integer getters sit beside the floating-point Value, FinalValue and PreviousValue
    /// getters, and each is read from the wrapped variable on every access.
    /// </summary>
    public int FinalIntegerValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Every member repeats this order: the proxy's disposal check runs first, before
            // InnerRef is read.
            this.VerifyNotDisposed();
            return this.InnerRef.FinalIntegerValue;
        }
    }

    public double FinalValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.FinalValue;
        }
    }

    public int IntegerValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.IntegerValue;
        }
    }

    public int PreviousIntegerValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.PreviousIntegerValue;
        }
    }

    public double PreviousValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.PreviousValue;
        }
    }

    public double Value
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Value;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationStoryboard GetCurrentStoryboard()
    {
        this.VerifyNotDisposed();
        return this.InnerRef.GetCurrentStoryboard();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetLowerBound(double bound)
    {
        // The bound is forwarded as given; the proxy does no range check against the upper bound.
        this.VerifyNotDisposed();
        this.InnerRef.SetLowerBound(bound);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetRoundingMode(AnimationRoundingMode mode)
    {
        // The mode is forwarded unchanged to the wrapped variable.
        this.VerifyNotDisposed();
        this.InnerRef.SetRoundingMode(mode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetUpperBound(double bound)
    {
        // Forwarded as given, with no comparison to the lower bound in the proxy.
        this.VerifyNotDisposed();
        this.InnerRef.SetUpperBound(bound);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetVariableChangeHandler(IAnimationVariableChangeHandler handler)
    {
        // The handler reaches the wrapped variable as passed in, not wrapped in a proxy here.
        this.VerifyNotDisposed();
        this.InnerRef.SetVariableChangeHandler(handler);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetVariableIntegerChangeHandler(IAnimationVariableIntegerChangeHandler handler)
    {
        // Same pass-through for integer change handlers.
        this.VerifyNotDisposed();
        this.InnerRef.SetVariableIntegerChangeHandler(handler);
    }
}
