/*
 * Wraps a native WIC metadata block reader, exposing its container format, its number of metadata
 * blocks and a managed reader for each block by index. Every member opens a SelfHandle for the
 * disposal check and the borrowed pointer. It then makes one native call and passes the HRESULT to
 * an ExceptionTunnel's ThrowOnError. The static factories follow the same pattern as the other WIC
 * wrappers, and WICMetadataBlockWriter extends this class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICMetadataBlockReader>]
internal unsafe class WICMetadataBlockReader(IWICMetadataBlockReader* pObject)
    : ComObjectRef((IUnknown*)pObject), IMetadataBlockReader
{
    public ContainerFormat ContainerFormat
    {
        get
        {
            using var self = AcquireSelfHandle();
            Guid data;
            using ExceptionTunnel tunnel = new();
            var hr = self.pWICMetadataBlockReader->GetContainerFormat(&data);
            tunnel.ThrowOnError(hr);
            // Reinterprets the 16 GUID bytes as a ContainerFormat with no conversion;
            // Unsafe.BitCast requires both types to have the same size.
            return Unsafe.BitCast<Guid, ContainerFormat>(data);
        }
    }

    public int Count
    {
        get
        {
            using var self = AcquireSelfHandle();
            uint value;
            using ExceptionTunnel tunnel = new();
            var hr = self.pWICMetadataBlockReader->GetCount(&value);
            tunnel.ThrowOnError(hr);
            return (int)value;
        }
    }

    /// <summary>
    /// The native reader lands in spReader and CreateRef wraps it as an IMetadataReader. spReader
    /// then releases its own reference when the method exits, so the returned wrapper is the
    /// caller's to dispose.
    /// </summary>
    public IMetadataReader GetReaderByIndex(int index)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IWICMetadataReader> spReader = default;
        using ExceptionTunnel tunnel = new();
        var hr = self.pWICMetadataBlockReader->GetReaderByIndex((uint)index, spReader.GetAddressOf());
        tunnel.ThrowOnError(hr);
        return ComObjectRef.CreateRef<IMetadataReader>(spReader).NotNull();
    }

    internal static WICMetadataBlockReader Create(IWICMetadataBlockReader* pObject)
    {
        return new WICMetadataBlockReader(pObject);
    }

    internal static WICMetadataBlockReader? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICMetadataBlockReader> spObject = default;
        HRESULT hr = pUnknown->QueryInterface(__uuidof<IWICMetadataBlockReader>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? Create(spObject.Get()) : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICMetadataBlockReader* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WICMetadataBlockReaderProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICMetadataBlockReader> spObject = default;
        HRESULT hr = pUnknown->QueryInterface(__uuidof<IWICMetadataBlockReader>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, spObject.Get(), proxyOptions) : null;
    }

    #region Self

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// Per-call guard. The constructor rejects use after disposal, and the property exposes the
    /// native pointer without AddRef. Dispose's GC.KeepAlive keeps the wrapper reachable until the
    /// using scope ends, covering the native call made through that borrowed pointer.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICMetadataBlockReader self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICMetadataBlockReader self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public IWICMetadataBlockReader* pWICMetadataBlockReader
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICMetadataBlockReader*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }

    #endregion
}
