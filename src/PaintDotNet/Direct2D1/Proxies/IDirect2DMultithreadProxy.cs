/*
 * Wraps an IDirect2DMultithread object; each member checks the proxy with VerifyNotDisposed before
 * forwarding to InnerRef.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDirect2DMultithreadProxy
    : ObjectRefProxy<IDirect2DMultithread>
    , IDirect2DMultithread
{
    /// <summary>
    /// Runs after the base constructor and also checks the wrapped object with its own
    /// VerifyNotDisposed.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDirect2DMultithreadProxy(IDirect2DMultithread objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public bool IsMultithreadProtected
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IsMultithreadProtected;
        }
    }

    /// <summary>
    /// Enter and Leave forward one-to-one and the proxy keeps no count of its own, so matching each
    /// Enter with a Leave is left entirely to the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Enter()
    {
        VerifyNotDisposed();
        InnerRef.Enter();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Leave()
    {
        VerifyNotDisposed();
        InnerRef.Leave();
    }

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
