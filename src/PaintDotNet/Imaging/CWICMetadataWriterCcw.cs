/*
 * Exposes a managed IMetadataWriter to native Windows Imaging Component (WIC) code as an
 * IWICMetadataWriter COM object. The read methods forward to shared generic implementations in
 * CWICMetadataReaderCcw. The write methods convert PROPVARIANT arguments to managed values, call
 * the wrapped object from GetObject(), and then dispose the converted values. Any exception is
 * stored in ExceptionTunnel and returned as its HResult. A module initializer registers the
 * wrapper factory so the object can be queried for both the writer and the reader interfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[SupportedOSPlatform("windows")]
[ComCallableWrapperImpl<IWICMetadataWriter, IMetadataWriter>]
internal unsafe partial struct CWICMetadataWriterCcw
    : IWICMetadataWriter.Interface
{
    /// <summary>
    /// The reader-side implementation is generic over the wrapper type and takes this struct by
    /// reference. Reader and writer wrappers therefore share one body for each read method.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetMetadataFormat(Guid* pguidMetadataFormat)
    {
        return CWICMetadataReaderCcw.GetMetadataFormatImpl<CWICMetadataWriterCcw>(
            ref this,
            pguidMetadataFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetMetadataHandlerInfo(IWICMetadataHandlerInfo** ppIHandler)
    {
        return CWICMetadataReaderCcw.GetMetadataHandlerInfoImpl<CWICMetadataWriterCcw>(
            ref this,
            ppIHandler);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetCount(uint* pcCount)
    {
        return CWICMetadataReaderCcw.GetCountImpl<CWICMetadataWriterCcw>(
            ref this,
            pcCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetValueByIndex(
        uint nIndex,
        PROPVARIANT* pvarSchema,
        PROPVARIANT* pvarId,
        PROPVARIANT* pvarValue)
    {
        return CWICMetadataReaderCcw.GetValueByIndexImpl<CWICMetadataWriterCcw>(
            ref this,
            nIndex,
            pvarSchema,
            pvarId,
            pvarValue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetValue(
        PROPVARIANT* pvarSchema,
        PROPVARIANT* pvarId,
        PROPVARIANT* pvarValue)
    {
        return CWICMetadataReaderCcw.GetValueImpl<CWICMetadataWriterCcw>(
            ref this,
            pvarSchema,
            pvarId,
            pvarValue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetEnumerator(IWICEnumMetadataItem** ppIEnumMetadata)
    {
        return CWICMetadataReaderCcw.GetEnumeratorImpl<CWICMetadataWriterCcw>(
            ref this,
            ppIEnumMetadata);
    }

    public HRESULT SetValue(
        PROPVARIANT* pvarSchema,
        PROPVARIANT* pvarId,
        PROPVARIANT* pvarValue)
    {
        // The schema may be null, but the id and the value are required. Missing pointers return
        // E_INVALIDARG directly, without recording anything in ExceptionTunnel.
        if (pvarId is null || pvarValue is null)
        {
            return E_INVALIDARG;
        }

        try
        {
            var varSchema = CWICMetadataReaderCcw.ValueFromNative(pvarSchema);
            // If a non-null PROPVARIANT still converts to null, the id is treated as absent, and
            // the thrown exception becomes this method's HRESULT through the catch block.
            var varId = CWICMetadataReaderCcw.ValueFromNative(pvarId) ?? throw new ArgumentNullException(nameof(pvarId));
            var varValue = CWICMetadataReaderCcw.ValueFromNative(pvarValue);

            GetObject().SetValue(
                varSchema,
                varId,
                varValue);

            // The converted values are disposed only after the wrapped object's call returns.
            CWICMetadataReaderCcw.DisposeValue(varSchema);
            CWICMetadataReaderCcw.DisposeValue(varId);
            CWICMetadataReaderCcw.DisposeValue(varValue);

            return S_OK;
        }
        catch (Exception ex)
        {
            // The exception is stored so managed code further up can recover the original object
            // rather than just the error code.
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT SetValueByIndex(
        uint nIndex,
        PROPVARIANT* pvarSchema,
        PROPVARIANT* pvarId,
        PROPVARIANT* pvarValue)
    {
        if (pvarId is null || pvarValue is null)
        {
            return E_INVALIDARG;
        }

        try
        {
            // nIndex is unsigned, and casting a value above int.MaxValue to int would make it
            // negative. For example, 0x80000000 would become int.MinValue. Such an index is
            // reported as a missing property instead.
            if (nIndex > int.MaxValue)
            {
                throw new PropertyNotFoundException();
            }

            var varSchema = CWICMetadataReaderCcw.ValueFromNative(pvarSchema);
            var varId = CWICMetadataReaderCcw.ValueFromNative(pvarId) ?? throw new ArgumentNullException(nameof(pvarId));
            var varValue = CWICMetadataReaderCcw.ValueFromNative(pvarValue);

            GetObject().SetValueByIndex(
                (int)nIndex,
                varSchema,
                varId,
                varValue);

            CWICMetadataReaderCcw.DisposeValue(varSchema);
            CWICMetadataReaderCcw.DisposeValue(varId);
            CWICMetadataReaderCcw.DisposeValue(varValue);

            return S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT RemoveValue(
        PROPVARIANT* pvarSchema,
        PROPVARIANT* pvarId)
    {
        if (pvarId is null)
        {
            return E_INVALIDARG;
        }

        try
        {
            var varSchema = CWICMetadataReaderCcw.ValueFromNative(pvarSchema);
            var varId = CWICMetadataReaderCcw.ValueFromNative(pvarId);

            // A null id does not throw here as it does in SetValue. Both a null id and a false
            // return from RemoveValue produce WINCODEC_ERR_PROPERTYNOTFOUND instead of an
            // exception.
            bool result = varId is not null
                && GetObject().RemoveValue(
                    varSchema,
                    varId);

            CWICMetadataReaderCcw.DisposeValue(varSchema);
            CWICMetadataReaderCcw.DisposeValue(varId);

            return result ? S_OK : WINCODEC_ERR_PROPERTYNOTFOUND;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// No pointer arguments are passed, so the only input check is the index range below.
    /// </summary>
    public HRESULT RemoveValueByIndex(uint nIndex)
    {
        try
        {
            if (nIndex > int.MaxValue)
            {
                throw new PropertyNotFoundException();
            }

            GetObject().RemoveValueByIndex(
                (int)nIndex);

            return S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// This runs once when the module loads, before any wrapper is created. IWICMetadataWriter
    /// derives from IWICMetadataReader, so the reader IID is listed as well, and queries for the
    /// reader interface resolve to this same wrapper.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ReadOnlySpan<Guid> additionalIIDs =
        [
            __uuidof<IWICMetadataReader>(),
        ];

        ComObject.RegisterCcwFactory<CWICMetadataWriterCcw, IMetadataWriter>(
            __uuidof<IWICMetadataWriter>(),
            additionalIIDs);
    }
}
