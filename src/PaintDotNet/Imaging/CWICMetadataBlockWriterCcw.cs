/*
 * Exposes a managed IMetadataBlockWriter to native WIC callers as a COM IWICMetadataBlockWriter.
 * The four reader-side methods forward to shared implementations on CWICMetadataBlockReaderCcw.
 * The writer methods check the raw arguments, fetch the managed object with GetObject and call it.
 * Each writer method hands any exception it catches to ExceptionTunnel and returns that
 * exception's HResult, so no managed exception escapes its try block into native code.
 */
using System;
using System.Collections.Concurrent;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.IWICMetadataReader;
using static TerraFX.Interop.Windows.IWICMetadataWriter;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.Windows.HRESULT;
using static TerraFX.Interop.Windows.E;
using static TerraFX.Interop.Windows.S;
using PointerToolkit;
using PointerToolkit.TerraFX.Interop.Windows;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;

namespace PaintDotNet.Imaging;

#nullable enable

#pragma warning disable IDE1006 // Naming Styles

[PaintDotNet.Interop.ComCallableWrapperImpl<TerraFX.Interop.Windows.IWICMetadataBlockWriter, IMetadataBlockWriter>]
internal unsafe partial struct CWICMetadataBlockWriterCcw
    : TerraFX.Interop.Windows.IWICMetadataBlockWriter.Interface,
      TerraFX.Interop.INativeGuid,
      PaintDotNet.Interop.IComCallableWrapper<IMetadataBlockWriter>,
      PaintDotNet.Interop.IComGetObject<IMetadataBlockWriter>
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetContainerFormat(Guid* pguidContainerFormat)
    {
        // Passing this by ref lets the shared implementation work on this struct itself rather
        // than on a copy.
        return CWICMetadataBlockReaderCcw.GetContainerFormatImpl(ref this, pguidContainerFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetCount(uint* pcCount)
    {
        return CWICMetadataBlockReaderCcw.GetCountImpl(ref this, pcCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetReaderByIndex(uint nIndex, IWICMetadataReader** ppIMetadataReader)
    {
        return CWICMetadataBlockReaderCcw.GetReaderByIndexImpl(ref this, nIndex, ppIMetadataReader);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetEnumerator(IEnumUnknown** ppIEnumMetadata)
    {
        return CWICMetadataBlockReaderCcw.GetEnumeratorImpl(ref this, ppIEnumMetadata);
    }

    public HRESULT InitializeFromBlockReader(IWICMetadataBlockReader* pIMDBlockReader)
    {
        // A null block reader fails with E_INVALIDARG. GetWriterByIndex instead uses E_POINTER,
        // because there the null pointer is an out parameter.
        if (pIMDBlockReader is null)
        {
            return HRESULT.E_INVALIDARG;
        }

        try
        {
            // The native reader is wrapped in a managed reference. The using disposes that
            // reference only after the managed InitializeFromBlockReader call has returned.
            using var imdBlockReader = ComObjectRef.CreateRef<IMetadataBlockReader>(pIMDBlockReader)
                .NotNull();

            this.GetObject().InitializeFromBlockReader(imdBlockReader);
            return HRESULT.S_OK;

        }
        catch (Exception ex)
        {
            // The exception is recorded before its HResult is returned, so the native caller gets
            // a failure code and not an unwound stack.
            ExceptionTunnel.SetException(ex);
            return (HRESULT) ex.HResult;
        }
    }

    public HRESULT GetWriterByIndex(uint nIndex, IWICMetadataWriter** ppIMetadataWriter)
    {
        if (ppIMetadataWriter == null)
        {
            return HRESULT.E_POINTER;
        }

        *ppIMetadataWriter = null;

        try
        {
            // A uint above int.MaxValue would turn negative under the (int) cast; for example,
            // 0x80000000 becomes int.MinValue. So it is rejected here, and the catch below
            // converts the rejection into an HRESULT.
            if (nIndex > int.MaxValue)
            {
                throw new ValueOutOfRangeException();
            }

            using var writerObject = this.GetObject().GetWriterByIndex((int) nIndex);
            // The writer's interface pointer goes into the out parameter, and the HRESULT of that
            // step becomes this method's result. The using then disposes the managed reference.
            return ComObject.GetIUnknown(writerObject, ppIMetadataWriter);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT) ex.HResult;
        }
    }

    public HRESULT AddWriter(IWICMetadataWriter* pIMetadataWriter)
    {
        if (pIMetadataWriter is null)
        {
            return HRESULT.E_INVALIDARG;
        }

        try
        {
            // This wraps the native writer the same way InitializeFromBlockReader wraps its
            // reader, and disposes it after AddWriter returns.
            using var mdWriter = ComObjectRef.CreateRef<IMetadataWriter>(pIMetadataWriter)
                .NotNull();

            this.GetObject().AddWriter(mdWriter);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT) ex.HResult;
        }
    }

    public HRESULT SetWriterByIndex(uint nIndex, IWICMetadataWriter* pIMetadataWriter)
    {
        if (pIMetadataWriter is null)
        {
            return HRESULT.E_INVALIDARG;
        }

        try
        {
            // The null writer check above runs first, so a null pointer gives E_INVALIDARG even
            // when the index is also out of range.
            if (nIndex > int.MaxValue)
            {
                throw new ValueOutOfRangeException();
            }

            using var mdWriter = ComObjectRef.CreateRef<IMetadataWriter>(pIMetadataWriter)
                .NotNull();

            this.GetObject().SetWriterByIndex((int) nIndex, mdWriter);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT) ex.HResult;
        }
    }

    public HRESULT RemoveWriterByIndex(uint nIndex)
    {
        try
        {
            // There is no pointer to validate here, so the index range check is the only guard
            // before the managed removal.
            if (nIndex > int.MaxValue)
            {
                throw new ValueOutOfRangeException();
            }

            this.GetObject().RemoveWriterByIndex((int) nIndex);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT) ex.HResult;
        }
    }
}
