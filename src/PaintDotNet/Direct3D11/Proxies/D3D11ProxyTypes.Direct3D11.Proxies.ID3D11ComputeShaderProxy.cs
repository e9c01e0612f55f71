/*
 * Delegates ID3D11ComputeShader to an inner reference; construction fails if that reference is
 * already disposed, and the forwarded internal member checks the proxy's own disposal before
 * passing the call on.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11ComputeShaderProxy : ObjectRefProxy<ID3D11ComputeShader>, ID3D11ComputeShader
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11ComputeShaderProxy(ID3D11ComputeShader objectRef, ObjectRefProxyOptions proxyOptions)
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
