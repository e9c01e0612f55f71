/*
 * Adds the write side of a WIC metadata block writer on top of the inherited reader wrapper. It
 * can add, replace, remove and fetch per-block metadata writers, and seed the writer from an
 * existing block reader. Methods that take a managed writer or reader first extract its native
 * interface with ComObject.GetIUnknown. They then call the native method inside an ExceptionTunnel
 * and release the extracted pointer in a finally block. The class hides the base SelfHandle,
 * AcquireSelfHandle, TryCreate and TryCreateProxy with writer-typed versions, so a query through
 * this class asks for the writer interface.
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

/// <summary>
/// The writer pointer is passed to the base as an IWICMetadataBlockReader*. WIC's block writer
/// interface derives from the reader interface, so inherited members such as Count and
/// GetReaderByIndex work on the same native object.
/// </summary>
[ComObjectRefImpl<IWICMetadataBlockWriter>]
internal unsafe class WICMetadataBlockWriter(IWICMetadataBlockWriter* pObject)
    : WICMetadataBlockReader((IWICMetadataBlockReader*)pObject), IMetadataBlockWriter
{
    public void AddWriter(IMetadataWriter writer)
    {
        using var self = AcquireSelfHandle();
        // Not a using declaration: the finally releases whatever GetIUnknown stored, including
        // when GetIUnknown, AddWriter or ThrowOnError throws. If GetIUnknown fails, the native
        // call is never reached and the finally disposes the still-empty pointer.
        ComPtr<IWICMetadataWriter> spWriter = default;
        try
        {
            ComObject
                .GetIUnknown(writer, &spWriter)
                .ThrowOnError();
            using ExceptionTunnel tunnel = new();
            var hr = self.pWICMetadataBlockWriter->AddWriter(spWriter);
            tunnel.ThrowOnError(hr);
        }
        finally
        {
            spWriter.Dispose();
        }
    }

    /// <summary>
    /// Hands the native writer the reader behind the managed blockReader, obtained through
    /// GetIUnknown, so the writer is initialized from that reader's blocks. The same try/finally
    /// release pattern as AddWriter applies.
    /// </summary>
    public void InitializeFromBlockReader(IMetadataBlockReader blockReader)
    {
        using var self = AcquireSelfHandle();
        ComPtr<IWICMetadataBlockReader> spBlockReader = default;
        try
        {
            ComObject
                .GetIUnknown(blockReader, &spBlockReader)
                .ThrowOnError();
            using ExceptionTunnel tunnel = new();
            var hr = self.pWICMetadataBlockWriter->InitializeFromBlockReader(spBlockReader);
            tunnel.ThrowOnError(hr);
        }
        finally
        {
            spBlockReader.Dispose();
        }
    }

    public void RemoveWriterByIndex(int index)
    {
        using var self = AcquireSelfHandle();
        using ExceptionTunnel tunnel = new();
        var hr = self.pWICMetadataBlockWriter->RemoveWriterByIndex((uint)index);
        tunnel.ThrowOnError(hr);
    }

    public void SetWriterByIndex(int index, IMetadataWriter writer)
    {
        using var self = AcquireSelfHandle();
        ComPtr<IWICMetadataWriter> spWriter = default;
        try
        {
            ComObject
                .GetIUnknown(writer, &spWriter)
                .ThrowOnError();
            using ExceptionTunnel tunnel = new();
            // Unlike RemoveWriterByIndex and GetWriterByIndex, the index cast here is checked, so
            // -1 throws OverflowException before the native call.
            var hr = self.pWICMetadataBlockWriter->SetWriterByIndex(checked((uint)index), spWriter);
            tunnel.ThrowOnError(hr);
        }
        finally
        {
            spWriter.Dispose();
        }
    }

    /// <summary>
    /// Returns a new managed wrapper around the native writer at index; spWriter releases its own
    /// reference on exit.
    /// </summary>
    public IMetadataWriter GetWriterByIndex(int index)
    {
        using var self = AcquireSelfHandle();
        using ComPtr<IWICMetadataWriter> spWriter = default;
        using ExceptionTunnel tunnel = new();
        var hr = self.pWICMetadataBlockWriter->GetWriterByIndex((uint)index, spWriter.GetAddressOf());
        tunnel.ThrowOnError(hr);
        return ComObjectRef.CreateRef<IMetadataWriter>(spWriter).NotNull();
    }

    internal static WICMetadataBlockWriter Create(IWICMetadataBlockWriter* pObject)
    {
        return new WICMetadataBlockWriter(pObject);
    }

    internal static new WICMetadataBlockWriter? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICMetadataBlockWriter> spObject = default;
        HRESULT hr = pUnknown->QueryInterface(__uuidof<IWICMetadataBlockWriter>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? Create(spObject.Get()) : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICMetadataBlockWriter* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WICMetadataBlockWriterProxy(innerRef, pObject, proxyOptions);
    }

    internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICMetadataBlockWriter> spObject = default;
        HRESULT hr = pUnknown->QueryInterface(__uuidof<IWICMetadataBlockWriter>(), (void**)spObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, spObject.Get(), proxyOptions) : null;
    }

    #region Self

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle() => new(this);

    protected new readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICMetadataBlockWriter self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICMetadataBlockWriter self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public IWICMetadataBlockWriter* pWICMetadataBlockWriter
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICMetadataBlockWriter*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }

    #endregion
}
