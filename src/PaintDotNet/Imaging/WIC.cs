/*
 * Loads windowscodecs.dll from System32 and builds one process-wide WIC imaging factory when the
 * type is initialized, then exposes it wrapped as a managed IImagingComponentFactory;
 * CreateImagingFactory makes a separate factory on each call instead. The metadata helpers take
 * the native WIC writer and stream out of managed wrappers and call the flat WIC metadata
 * functions, returning HRESULTs rather than throwing. CalculateBufferSizeMin computes the smallest
 * buffer that can hold a strided image without overflowing. TryUpcastValueRefInPlace swaps an
 * object reference for a more specific wrapper of the same object.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TerraFX.Interop.Windows;
using IStream = TerraFX.Interop.Windows.IStream;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.Windows.WINCODEC_ERR;

namespace PaintDotNet.Imaging;

internal static partial class WIC
{
    /// <summary>
    /// Loaded only from System32, during type initialization; the handle is kept in a static field
    /// and is not freed here.
    /// </summary>
    private static readonly nint hWindowsCodecsDLL = NativeLibrary.Load("windowscodecs.dll", typeof(WIC).Assembly, DllImportSearchPath.System32);

    private static unsafe IWICImagingFactory2* CreateNativeImagingFactory()
    {
        using var spFactory = new ComPtr<IWICImagingFactory2>();
        HRESULT hr = CreateImagingFactory(spFactory.GetAddressOf());
        hr.ThrowOnError();
        // Detach moves the reference out, so disposing spFactory at scope exit does not release
        // the factory the caller receives.
        return spFactory.Detach();
    }

    /// <summary>
    /// Must stay declared above imagingFactory, because static initializers run in textual order
    /// and CreateManagedImagingFactory reads this pointer.
    /// </summary>
    private static readonly unsafe IWICImagingFactory2* pImagingFactory = CreateNativeImagingFactory();

    private static unsafe IImagingComponentFactory CreateManagedImagingFactory() =>
        ComObjectRef.CreateRef<IImagingComponentFactory>(pImagingFactory).NotNull();

    private static readonly IImagingComponentFactory imagingFactory = CreateManagedImagingFactory();
    public static IImagingComponentFactory ImagingFactory => imagingFactory;
    /// <summary>
    /// Returns a new, separate factory on each call, unlike the shared ImagingFactory property; the
    /// local ComPtr drops its own reference on exit.
    /// </summary>
    public static unsafe IImagingComponentFactory CreateImagingFactory()
    {
        using ComPtr<IWICImagingFactory2> spImagingFactory = default;
        CreateImagingFactory(spImagingFactory.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IImagingComponentFactory>(spImagingFactory).NotNull();
    }

    public static unsafe HRESULT GetMetadataContentSize(in ContainerFormat containerFormat, IMetadataWriter writer, out long size)
    {
        // Set first so the out value is defined on every failure return.
        size = 0;
        using ComPtr<IWICMetadataWriter> spMetadataWriter = default;
        HRESULT hr = ComObject.GetIUnknown(writer, &spMetadataWriter);
        if (hr.FAILED) { return hr; }
        ULARGE_INTEGER contentSize;
        // Pins the in-parameter so its address can be passed to WIC reinterpreted as a Guid
        // pointer.
        fixed (ContainerFormat* pContainerFormat = &containerFormat)
        {
            hr = WICGetMetadataContentSize(
                (Guid*)pContainerFormat,
                spMetadataWriter,
                &contentSize);
        }
        if (hr.FAILED) { return hr; }
        // The checked cast throws OverflowException if the unsigned size exceeds long.MaxValue,
        // instead of producing a negative size.
        size = checked((long)contentSize.QuadPart);
        return S_OK;
    }

    public static unsafe HRESULT SerializeMetadataContent(
        in ContainerFormat containerFormat,
        IMetadataWriter writer,
        MetadataPersistOptions persistOptions,
        Stream stream)
    {
        using ComPtr<IWICMetadataWriter> spMetadataWriter = default;
        // Any failure to get the native writer or stream is returned as an HRESULT; nothing is
        // thrown and nothing is written.
        HRESULT hr = ComObject.GetIUnknown(writer, &spMetadataWriter);
        if (hr.FAILED) { return hr; }

        using ComPtr<TerraFX.Interop.Windows.IStream> spStream = default;
        hr = ComObject.GetIUnknown(stream, &spStream);
        if (hr.FAILED) { return hr; }

        fixed (ContainerFormat* pContainerFormat = &containerFormat)
        {
            hr = WICSerializeMetadataContent(
                (Guid*)pContainerFormat,
                spMetadataWriter,
                (uint)persistOptions,
                spStream);
        }

        return hr;
    }

    public static unsafe HRESULT CalculateBufferSizeMin(
        uint uiWidth,
        uint uiHeight,
        uint cbStride,
        uint cbPixel,
        ulong* pcbBufferSizeMin)
    {
        if (pcbBufferSizeMin == null)
        {
            return E_POINTER;
        }

        else if (uiWidth < 1u || uiHeight < 1u || cbPixel < 1u || cbStride < cbPixel)
        {
            return E_INVALIDARG;
        }

        try
        {
            // widthBytes = uiWidth * cbPixel, but must check for overflow
            ulong widthBytes = checked(uiWidth * (ulong)cbPixel);

            // Cannot have cbStride less than widthBytes
            if (cbStride < widthBytes)
            {
                return E_INVALIDARG;
            }

            // heightBytes = (uiHeight-1)*cbStride, must check
            ulong heightBytes = checked((uiHeight - 1ul) * cbStride);
            ulong bufferSizeMin = checked(heightBytes + widthBytes);
            *pcbBufferSizeMin = bufferSizeMin;

            return S_OK;
        }
        catch (Exception ex)
        {
            // Turns the OverflowException from the checked arithmetic into its HRESULT, so the
            // caller gets an error code rather than an exception.
            return ex.HResult;
        }
    }

    /// <summary>
    /// Returns false and leaves value unchanged when it is null, is not an IObjectRef, or cannot
    /// provide TRef; returns true if it already is TRef.
    /// </summary>
    public static bool TryUpcastValueRefInPlace<TRef>(ref object value)
        where TRef : class, IObjectRef
    {
        if (value is null)
        {
            return false;
        }
        else if (value is TRef)
        {
            return true;
        }
        else if (value is IObjectRef ref1)
        {
            TRef? ref1p = ref1.TryCreateRef<TRef>();
            if (ref1p is not null)
            {
                // The original reference is disposed only after the new one was created, and value
                // then holds the replacement.
                ref1.Dispose();
                value = ref1p;
                return true;
            }
        }

        return false;
    }
}
