/*
 * Wraps an IGdiMetafile so that every property read and call first checks for disposal and then
 * forwards to the wrapped metafile. Bounds, Dpi and SourceBounds are read fresh on each access.
 * Stream hands the given sink to the wrapped metafile, which feeds its records to that sink.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IGdiMetafileProxy : ObjectRefProxy<IGdiMetafile>, IGdiMetafile
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGdiMetafileProxy(IGdiMetafile objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    public RectFloat Bounds { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Bounds; } }

    public Vector2Float Dpi { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Dpi; } }

    public RectFloat SourceBounds { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.SourceBounds; } }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Stream(IGdiMetafileSink sink) { VerifyNotDisposed(); this.InnerRef.Stream(sink); }

    public IDirect2DFactory Factory { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return InnerRef.Factory; } }

    /// <summary>
    /// The wrapped metafile's HRESULT is returned unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly() { VerifyNotDisposed(); ((IInternalImpl)this.InnerRef).InternalImplementationOnly(); }
}
