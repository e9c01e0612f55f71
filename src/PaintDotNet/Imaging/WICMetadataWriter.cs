/*
 * Wraps a native WIC metadata writer so managed callers can set and remove metadata entries, and
 * inherits the reading side from WICMetadataReader. Each operation first takes a SelfHandle, which
 * checks that the wrapper is not disposed and keeps it reachable while the raw pointer is used.
 * Managed schema, id and value objects are then converted to native PROPVARIANTs, the writer is
 * called, and the variants are freed in nested finally blocks. Native failures become exceptions,
 * except in RemoveValue, which returns false. The static factories wrap a known pointer, or query
 * an IUnknown and return null when the writer interface is absent.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

#pragma warning disable CA1416 // handles supported OSes

[ComObjectRefImpl<IWICMetadataWriter>]
internal class WICMetadataWriter
    : WICMetadataReader,
      IMetadataWriter
{
    /// <summary>
    /// The pointer is cast to the reader interface for the base class, which WIC's writer interface
    /// extends, so the same object also serves the inherited read methods.
    /// </summary>
    public unsafe WICMetadataWriter(IWICMetadataWriter* pObject)
        : base((IWICMetadataReader*)pObject)
    {
    }

    /// <summary>
    /// Conversion failures for schema or id throw, but a failing HRESULT from the native removal is
    /// reported only as a false result.
    /// </summary>
    public unsafe bool RemoveValue(object schema, object id)
    {
        using SelfHandle h = AcquireSelfHandle();

        // The variant is created before the try so the finally clears it whether or not the
        // conversion below succeeds.
        CComPropVariant comSchema = new();
        try
        {
            HRESULTExtensions.ThrowOnError(
                VariantConverter.ToNative(schema, &comSchema.value));

            CComPropVariant comId = new();
            try
            {
                HRESULTExtensions.ThrowOnError(
                    VariantConverter.ToNative(id, &comId.value));

                // Unlike the other writer calls, this one is not wrapped in an ExceptionTunnel;
                // its HRESULT is reduced to a bool.
                return h.pWICMetadataWriter->RemoveValue(&comSchema.value, &comId.value).SUCCEEDED;
            }
            finally
            {
                comId.Dispose();
            }
        }
        finally
        {
            comSchema.Dispose();
        }
    }

    /// <summary>
    /// The index is cast to uint without a range check, so -1 reaches the native call as
    /// 4294967295.
    /// </summary>
    public unsafe void RemoveValueByIndex(int index)
    {
        using SelfHandle h = AcquireSelfHandle();
        // The tunnel is opened before the native call, and its ThrowOnError checks the result
        // afterward.
        using var errorTunnel = new ExceptionTunnel();

        HRESULT hr = h.pWICMetadataWriter->RemoveValueByIndex((uint)index);
        errorTunnel.ThrowOnError(hr);
    }

    /// <summary>
    /// Each nesting level owns one variant, so a conversion failure frees only the variants already
    /// created, in reverse order.
    /// </summary>
    public unsafe void SetValue(object schema, object id, object value)
    {
        using SelfHandle h = AcquireSelfHandle();

        CComPropVariant comSchema = new();
        try
        {
            HRESULTExtensions.ThrowOnError(
                VariantConverter.ToNative(schema, &comSchema.value));

            CComPropVariant comId = new();
            try
            {
                HRESULTExtensions.ThrowOnError(
                    VariantConverter.ToNative(id, &comId.value));

                CComPropVariant comValue = new();
                try
                {
                    HRESULTExtensions.ThrowOnError(
                        VariantConverter.ToNative(value, &comValue.value));

                    // The tunnel is opened only after all three conversions succeed, so it spans
                    // just the native call.
                    using var errorTunnel = new ExceptionTunnel();

                    HRESULT hr = h.pWICMetadataWriter->SetValue(
                        &comSchema.value,
                        &comId.value,
                        &comValue.value);

                    errorTunnel.ThrowOnError(hr);
                }
                finally
                {
                    comValue.Dispose();
                }
            }
            finally
            {
                comId.Dispose();
            }
        }
        finally
        {
            comSchema.Dispose();
        }
    }

    /// <summary>
    /// Same conversion and cleanup order as SetValue, but the entry is addressed by position; the
    /// index is cast to uint as in RemoveValueByIndex.
    /// </summary>
    public unsafe void SetValueByIndex(int index, object schema, object id, object value)
    {
        using SelfHandle h = AcquireSelfHandle();

        CComPropVariant comSchema = new();
        try
        {
            HRESULTExtensions.ThrowOnError(
                VariantConverter.ToNative(schema, &comSchema.value));

            CComPropVariant comId = new();
            try
            {
                HRESULTExtensions.ThrowOnError(
                    VariantConverter.ToNative(id, &comId.value));

                CComPropVariant comValue = new();
                try
                {
                    HRESULTExtensions.ThrowOnError(
                        VariantConverter.ToNative(value, &comValue.value));

                    using var errorTunnel = new ExceptionTunnel();

                    HRESULT hr = h.pWICMetadataWriter->SetValueByIndex(
                        (uint)index,
                        &comSchema.value,
                        &comId.value,
                        &comValue.value);

                    errorTunnel.ThrowOnError(hr);
                }
                finally
                {
                    comValue.Dispose();
                }
            }
            finally
            {
                comId.Dispose();
            }
        }
        finally
        {
            comSchema.Dispose();
        }
    }

    /// <summary>
    /// Callers bind the result with using, so the handle's Dispose runs when the calling method's
    /// scope ends.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    /// <summary>
    /// No interface query is made, so the caller must already hold an IWICMetadataWriter pointer.
    /// </summary>
    internal static unsafe WICMetadataWriter Create(IWICMetadataWriter* pObject) => new(pObject);

    /// <summary>
    /// The local ComPtr is released when this method returns, after Create has received the raw
    /// pointer.
    /// </summary>
    internal static unsafe WICMetadataWriter? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICMetadataWriter> pMetadataWriter = default;

        // A failed query, such as an object that does not implement the writer interface, yields
        // null instead of an exception.
        HRESULT hr = pUnknown->QueryInterface(
            __uuidof<IWICMetadataWriter>(),
            (void**)pMetadataWriter.GetAddressOf());

        return
            hr.SUCCEEDED
            ? Create(pMetadataWriter.Get())
            : null;
    }

    /// <summary>
    /// Builds a proxy that pairs innerRef with the writer pointer under the given options.
    /// </summary>
    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICMetadataWriter* pObject,
        ObjectRefProxyOptions proxyOptions) =>
        new Proxies.WICMetadataWriterProxy(innerRef, pObject, proxyOptions);

    /// <summary>
    /// Uses the same query as TryCreate but returns a proxy, and null when the interface is not
    /// supported.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICMetadataWriter> pMetadataWriter = default;

        HRESULT hr = pUnknown->QueryInterface(
            __uuidof<IWICMetadataWriter>(),
            (void**)pMetadataWriter.GetAddressOf());

        return
            hr.SUCCEEDED
            ? CreateProxy(innerRef, pMetadataWriter.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// As a ref struct, the handle can live only on the stack for the duration of one method call.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICMetadataWriter self;

        /// <summary>
        /// The pointer is obtained without AddRef, so it is only valid while the wrapper stays
        /// alive, which Dispose guarantees for the handle's scope.
        /// </summary>
        public unsafe IWICMetadataWriter* pWICMetadataWriter
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICMetadataWriter*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICMetadataWriter self)
        {
            // The check runs at acquisition, so a disposed wrapper throws before any native
            // pointer is touched.
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// GC.KeepAlive keeps the wrapper reachable until the end of the using scope, so it cannot
        /// be collected while its borrowed native pointer is in use.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(this.self);
    }
}
