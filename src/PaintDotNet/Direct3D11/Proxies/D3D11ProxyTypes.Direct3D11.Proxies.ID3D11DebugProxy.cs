/*
 * Wraps an ID3D11Debug reference as a proxy, verifying at construction that the inner reference is
 * not disposed and, in the forwarded internal member, that the proxy itself is not.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11DebugProxy : ObjectRefProxy<ID3D11Debug>, ID3D11Debug
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DebugProxy(ID3D11Debug objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        InnerRef.InternalImplementationOnly();
    }
}
