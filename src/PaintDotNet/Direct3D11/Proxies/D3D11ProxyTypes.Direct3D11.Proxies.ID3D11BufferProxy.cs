/*
 * Exposes an ID3D11Buffer by delegating to an inner ID3D11Buffer: the constructor throws if that
 * inner reference is already disposed, and Description checks the proxy's own disposal before
 * reading the inner value.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11BufferProxy : ObjectRefProxy<ID3D11Buffer>, ID3D11Buffer
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11BufferProxy(ID3D11Buffer objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public D3D11BufferDesc Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // A disposed proxy throws here even when its inner buffer is still alive.
            VerifyNotDisposed();
            return InnerRef.Description;
        }
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
