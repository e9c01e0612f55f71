/*
 * Wraps an IDirect2DFactoryStaplee object. Each member first runs the proxy's VerifyNotDisposed
 * check, then forwards its arguments unchanged to InnerRef and returns InnerRef's result as is.
 * The stapling and factory members come in both a managed form and a raw pointer form, and both
 * are passed through the same way.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed unsafe class IDirect2DFactoryStapleeProxy
    : ObjectRefProxy<IDirect2DFactoryStaplee>
    , IDirect2DFactoryStaplee
{
    /// <summary>
    /// The base constructor runs before this body, so the wrapped object's own VerifyNotDisposed
    /// check happens only after the proxy is set up.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDirect2DFactoryStapleeProxy(IDirect2DFactoryStaplee objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EnsureFactoryStapledTo(IDirect2DFactory factory)
    {
        VerifyNotDisposed();
        InnerRef.EnsureFactoryStapledTo(factory);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EnsureFactoryStapledTo(ID2D1Factory7* pFactory)
    {
        VerifyNotDisposed();
        InnerRef.EnsureFactoryStapledTo(pFactory);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RefHandle<IDirect2DFactory> TryGetStapledFactory()
    {
        VerifyNotDisposed();
        return InnerRef.TryGetStapledFactory();
    }

    /// <summary>
    /// The pointer is handed to InnerRef as is; this proxy neither reads nor writes through it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void TryGetStapledFactory(ID2D1Factory7** ppFactory)
    {
        VerifyNotDisposed();
        InnerRef.TryGetStapledFactory(ppFactory);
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
    public HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    /// <summary>
    /// Marked obsolete with error set, so any code that names this member fails to compile. The
    /// body still forwards through an IInternalImpl cast of InnerRef.
    /// </summary>
    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
