/*
 * Wraps an IDrawingStateBlock and forwards its Description property, text rendering parameters and
 * factory access to InnerRef. Each of these first runs the proxy's VerifyNotDisposed check.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDrawingStateBlockProxy
    : ObjectRefProxy<IDrawingStateBlock>
    , IDrawingStateBlock
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDrawingStateBlockProxy(IDrawingStateBlock objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// The getter and the setter each check the proxy first. The value is passed through unchanged
    /// in both directions.
    /// </summary>
    public DrawingStateDescription Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Description;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.Description = value;
        }
    }

    /// <summary>
    /// Returns whatever InnerRef returns; this proxy does not wrap the parameters object in a proxy
    /// of its own.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITextRenderingParameters GetTextRenderingParameters()
    {
        VerifyNotDisposed();
        return InnerRef.GetTextRenderingParameters();
    }

    /// <summary>
    /// The parameters object goes to InnerRef as given, with no check here beyond the proxy's
    /// VerifyNotDisposed.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTextRenderingParameters(ITextRenderingParameters parameters)
    {
        VerifyNotDisposed();
        InnerRef.SetTextRenderingParameters(parameters);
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
    /// through an IInternalImpl cast.
    /// </summary>
    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
