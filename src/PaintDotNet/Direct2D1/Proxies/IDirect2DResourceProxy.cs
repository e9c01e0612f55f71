/*
 * Wraps an IDirect2DResource and exposes its Factory property and GetFactory method. Each runs the
 * proxy's VerifyNotDisposed check, then forwards to InnerRef and returns InnerRef's result
 * unchanged.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDirect2DResourceProxy
    : ObjectRefProxy<IDirect2DResource>
    , IDirect2DResource
{
    /// <summary>
    /// After the base constructor has run, the wrapped object is checked as well, through its own
    /// VerifyNotDisposed.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDirect2DResourceProxy(IDirect2DResource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    /// <summary>
    /// Obsolete with error set, so any reference to this member is a compile error. It forwards
    /// through an IInternalImpl cast of InnerRef.
    /// </summary>
    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
