/*
 * Forwards ID3D11BlendState to an inner reference held by the ObjectRefProxy base. The constructor
 * rejects an inner reference that is already disposed, and the one forwarded member first checks
 * that the proxy itself is still undisposed before calling through InnerRef.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11BlendStateProxy : ObjectRefProxy<ID3D11BlendState>, ID3D11BlendState
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11BlendStateProxy(ID3D11BlendState objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
