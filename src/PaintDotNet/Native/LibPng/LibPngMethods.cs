/*
 * Wraps the native libpng exports in checked managed calls on read and write context objects that
 * hold the png struct and info struct pointers. Each method hands those pointers to NativeMethods
 * and turns a failed HRESULT into an exception, either directly or through libraryErrors, which
 * fetches libpng's last error for that struct. Calls that can run the I/O callback (reading or
 * writing info, rows and the end) open an ExceptionTunnel, so an exception stored by
 * InternalIOCallback is available when the error is raised. GC.KeepAlive after each native call
 * keeps the context reachable until the call returns, so it cannot be collected while its pointers
 * are in use. A writer calls CreateWriteContext, SetWriteFn, the header setters, WriteInfo,
 * WriteRow for each row and then WriteEnd; a reader calls CreateReadContext, SetReadFn, ReadInfo,
 * the transform requests, ReadUpdateInfo and then ReadRow.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using System;
using System.Diagnostics;
using System.IO.Compression;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Native.LibPng;

internal static partial class LibPngMethods
{
    /// <summary>
    /// Throws on failure, so the tuple is built only from values the native call reported as valid.
    /// </summary>
    public static (uint major, uint minor, uint release, uint build) GetVersion()
    {
        NativeMethods
            .libpng_get_version(
                out uint major,
                out uint minor,
                out uint release,
                out uint build)
            .ThrowOnError();

        return (major, minor, release, build);
    }

    public static LibPngWriteContext CreateWriteContext()
    {
        HRESULT hr;

        hr = NativeMethods.libpng_create_write_struct(out nint pngStructPtr);
        hr.ThrowOnError();
        // Success is taken to mean a non-null struct; only debug builds verify this.
        Debug.Assert(pngStructPtr != 0);

        hr = NativeMethods.libpng_create_info_struct(pngStructPtr, out nint pngInfoPtr);
        // The png struct already exists here, so a failure must release it before the exception
        // leaves the method.
        if (hr.FAILED)
        {
            try
            {
                // ThrowLastError reads the message through pngStructPtr, so the struct must still
                // be alive; the finally block destroys it only as the exception propagates.
                libraryErrors.ThrowLastError(pngStructPtr, hr, nameof(CreateWriteContext));
            }
            finally
            {
                NativeMethods.libpng_destroy_write_struct(pngStructPtr, 0);
            }
        }

        return new LibPngWriteContext(pngStructPtr, pngInfoPtr);
    }

    /// <summary>
    /// Frees both pointers in one call and throws if the native side reports failure; neither
    /// pointer may be used afterwards.
    /// </summary>
    internal static void DestroyWriteStruct(nint pngStructPtr, nint pngInfoPtr)
    {
        NativeMethods.libpng_destroy_write_struct(pngStructPtr, pngInfoPtr)
            .ThrowOnError();
    }

    public static unsafe void SetWriteFn(LibPngWriteContext context, Action<ExtentPtr<byte>> callback)
    {
        // InstallCallback receives the delegate, the struct pointer and the address of
        // SetWriteFnCore, and returns the HRESULT of the registration.
        HRESULT hr = context.InstallCallback(callback, 
            context.PngStructPtr,
            &SetWriteFnCore);

        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetWriteFn));
        }
    }

    public static LibPngReadContext CreateReadContext()
    {
        HRESULT hr;
        
        hr = NativeMethods.libpng_create_read_struct(out nint pngStructPtr);
        hr.ThrowOnError();
        Debug.Assert(pngStructPtr != 0);

        // Same cleanup as the write path, except that a read struct must be released with the read
        // destroy export.
        hr = NativeMethods.libpng_create_info_struct(pngStructPtr, out nint pngInfoPtr);
        if (hr.FAILED)
        {
            try
            {
                libraryErrors.ThrowLastError(pngStructPtr, hr, nameof(CreateReadContext));
            }
            finally
            {
                NativeMethods.libpng_destroy_read_struct(pngStructPtr, 0);
            }
        }

        return new LibPngReadContext(pngStructPtr, pngInfoPtr);
    }
    
    internal static void DestroyReadStruct(nint pngStructPtr, nint pngInfoPtr)
    {
        NativeMethods.libpng_destroy_read_struct(pngStructPtr, pngInfoPtr)
            .ThrowOnError();
    }
    
    public static unsafe void SetReadFn(LibPngReadContext context, Action<ExtentPtr<byte>> callback)
    {
        // Same registration pattern as SetWriteFn, with SetReadFnCore as the native entry.
        HRESULT hr = context.InstallCallback(callback,
            context.PngStructPtr,
            &SetReadFnCore);

        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetReadFn));
        }
    }

    public static void SetCrcAction(LibPngReadContext context, LibPngCrcAction criticalAction, LibPngCrcAction ancillaryAction)
    {
        HRESULT hr = NativeMethods.libpng_set_crc_action(context.PngStructPtr, (int)criticalAction, (int)ancillaryAction);
        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetCrcAction));
        }
        GC.KeepAlive(context);
    }

    public static void SetBenignErrors(LibPngReadContext context, bool allowed)
    {
        HRESULT hr = NativeMethods.libpng_set_benign_errors(context.PngStructPtr, allowed ? 1 : 0);
        // Uses the plain HRESULT check, so a failure here carries no libpng message.
        hr.ThrowOnError();
        GC.KeepAlive(context);
    }

    public static void SetUserLimits(LibPngReadContext context, int widthMax, int heightMax)
    {
        // A negative limit throws OverflowException from the checked cast; zero passes through
        // unchanged.
        HRESULT hr = NativeMethods.libpng_set_user_limits(context.PngStructPtr, checked((uint)widthMax), checked((uint)heightMax));
        hr.ThrowOnError();
        GC.KeepAlive(context);
    }

    public static void SetKeepUnknownChunks(LibPngReadContext context, LibPngHandleChunk keep)
    {
        HRESULT hr = NativeMethods.libpng_set_keep_unknown_chunks(context.PngStructPtr, (int)keep);
        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetKeepUnknownChunks));
        }
        GC.KeepAlive(context);
    }

    public static void ReadInfo(LibPngReadContext context)
    {
        // ThrowOnError receives this tunnel, so an exception that the read callback stored while
        // libpng pulled bytes is available when the failure is raised.
        using var tunnel = new ExceptionTunnel();

        HRESULT hr = NativeMethods.libpng_read_info(context.PngStructPtr, context.PngInfoPtr);
        libraryErrors.ThrowOnError(tunnel, context.PngStructPtr, hr, nameof(ReadInfo));
        GC.KeepAlive(context);
    }

    public static int GetRowBytes(LibPngContext context)
    {
        HRESULT hr = NativeMethods.libpng_get_rowbytes(context.PngStructPtr, context.PngInfoPtr, out nuint rowBytes);
        hr.ThrowOnError();
        GC.KeepAlive(context);
        // Checked, so a row longer than int.MaxValue bytes throws OverflowException instead of
        // wrapping to a negative size.
        return checked((int)rowBytes);
    }

    public static void SetTrnsToAlpha(LibPngReadContext context)
    {
        HRESULT hr = NativeMethods.libpng_set_tRNS_to_alpha(context.PngStructPtr);
        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetTrnsToAlpha));
        }
        GC.KeepAlive(context);
    }

    public static void SetGrayToRgb(LibPngReadContext context)
    {
        HRESULT hr = NativeMethods.libpng_set_gray_to_rgb(context.PngStructPtr);
        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetGrayToRgb));
        }
        GC.KeepAlive(context);
    }

    public static int SetInterlaceHandling(LibPngContext context)
    {
        HRESULT hr = NativeMethods.libpng_set_interlace_handling(context.PngStructPtr, out int passes);
        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetInterlaceHandling));
        }
        GC.KeepAlive(context);
        // Callers must read or write every row once per pass, so an Adam7 image needs 7 passes
        // over its rows.
        return passes;
    }

    public static void ReadUpdateInfo(LibPngReadContext context)
    {
        using var tunnel = new ExceptionTunnel();

        HRESULT hr = NativeMethods.libpng_read_update_info(context.PngStructPtr, context.PngInfoPtr);
        libraryErrors.ThrowOnError(tunnel, context.PngStructPtr, hr, nameof(ReadUpdateInfo));
        GC.KeepAlive(context);
    }

    public static unsafe void ReadRow(LibPngReadContext context, Span<byte> row)
    {
        // For an empty span the pinned pointer is null, with a length of 0.
        fixed (byte* ptr = &row.GetPinnableReference())
        {
            ReadRow(context, new ExtentPtr<byte>(ptr, row.Length));
        }
    }

    public static unsafe void ReadRow(LibPngReadContext context, ExtentPtr<byte> row)
    {
        // An empty display extent means that no display row is filled.
        ReadRow(context, row, ExtentPtr<byte>.Empty);
    }

    public static unsafe void ReadRow(LibPngReadContext context, Span<byte> row, Span<byte> displayRow)
    {
        // Both spans stay pinned until the native call returns, so it can write into either one.
        fixed (byte* ptr = &row.GetPinnableReference())
        fixed (byte* displayPtr = &displayRow.GetPinnableReference())
        {
            ReadRow(context, new ExtentPtr<byte>(ptr, row.Length), new ExtentPtr<byte>(displayPtr, displayRow.Length));
        }
    }

    public static unsafe void ReadRow(LibPngReadContext context, ExtentPtr<byte> row, ExtentPtr<byte> displayRow)
    {
        using var tunnel = new ExceptionTunnel();

        // The checked casts reject negative lengths before they could become huge nuint values.
        HRESULT hr = NativeMethods.libpng_read_row(context.PngStructPtr, context.PngInfoPtr, row.Ptr, checked((nuint)row.Length), displayRow.Ptr, checked((nuint)displayRow.Length));
        libraryErrors.ThrowOnError(tunnel, context.PngStructPtr, hr, nameof(ReadRow));
        GC.KeepAlive(context);
    }

    /// <summary>
    /// Native code calls this for I/O. Because it is UnmanagedCallersOnly, an exception escaping it
    /// would terminate the process, which is why every exception is caught.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe int InternalIOCallback(void* pData, nuint length, void* pUserData)
    {
        try
        {
            // pUserData carries a GCHandle to the Action; if its Target is null, invoking the
            // delegate throws, and the catch reports that as a failure.
            var callback = (Action<ExtentPtr<byte>>)GCHandle.FromIntPtr((nint)pUserData).Target!;
            // The extent points directly at the native buffer without copying, and a length beyond
            // nint range throws and is reported as a failure.
            callback(new ExtentPtr<byte>((byte*)pData, checked((nint)length)));
            return S_OK;
        }
        catch (Exception ex)
        {
            // Stores the exception for the tunnel opened by the managed caller, and the returned
            // failure HRESULT tells the native side that the transfer failed.
            ExceptionTunnel.SetException(ex);
            return NativeLibraryErrors.GetCallbackFailureHResult(ex);
        }
    }

    public static void SetIHDR(
        LibPngWriteContext context,
        int width,
        int height,
        int bitDepth,
        LibPngColorType colorType,
        LibPngInterlaceType interlaceType = LibPngInterlaceType.None,
        LibPngCompressionType compressionType = LibPngCompressionType.Base,
        LibPngFilterType filterType = LibPngFilterType.Base)
    {
        // Only the sign is checked; the uint casts below need positive values, since -1 would
        // become 4294967295.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(width);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(height);

        HRESULT hr = NativeMethods.libpng_set_IHDR(
            context.PngStructPtr,
            context.PngInfoPtr,
            (uint)width,
            (uint)height,
            bitDepth,
            (int)colorType,
            (int)interlaceType,
            (int)compressionType,
            (int)filterType);

        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetIHDR));
        }
        GC.KeepAlive(context);
    }

    public static unsafe void SetICCP(LibPngWriteContext context, ReadOnlySpan<byte> profileName, LibPngCompressionType compressionType, ReadOnlySpan<byte> profileData)
    {
        // Validate profile name
        if (profileName.IsEmpty || profileName[^1] != 0)
        {
            throw new ArgumentException($"{nameof(profileName)} must end with a null terminator.", nameof(profileName));
        }

        // For example, a 5-byte span holding sRGB plus its terminator gives 4 name bytes and
        // passes, while an 80-byte name plus terminator is rejected.
        var nameLengthWithoutNull = profileName.Length - 1;
        if (nameLengthWithoutNull == 0 || nameLengthWithoutNull > 79)
        {
            throw new ArgumentOutOfRangeException(nameof(profileName), "Profile name must be between 1 and 79 bytes (excluding the null terminator).");
        }

        // Check for embedded nulls in profile name (excluding the final terminator)
        if (profileName[..nameLengthWithoutNull].IndexOf((byte)0) >= 0)
        {
            throw new ArgumentException($"{nameof(profileName)} must not contain embedded null bytes.", nameof(profileName));
        }

        // Validate profile data
        ArgumentOutOfRangeException.ThrowIfZero(profileData.Length);

        // Both spans stay pinned across the native call, and the name bytes are reinterpreted as
        // sbyte for the C string parameter.
        fixed (byte* pProfileName = &profileName.GetPinnableReference())
        fixed (byte* pProfileData = &profileData.GetPinnableReference())
        {
            HRESULT hr = NativeMethods.libpng_set_iCCP(context.PngStructPtr, context.PngInfoPtr, (sbyte*)pProfileName, (int)compressionType, pProfileData, profileData.Length);
            if (hr.FAILED)
            {
                libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetICCP));
            }
        }
        GC.KeepAlive(context);
    }

    public static unsafe void SetPLTE(LibPngWriteContext context, ReadOnlySpan<ColorRgb24> palette)
    {
        // An empty palette is rejected before pinning, so the native side always receives at least
        // one entry.
        ArgumentOutOfRangeException.ThrowIfZero(palette.Length);

        fixed (ColorRgb24* pPalette = &palette.GetPinnableReference())
        {
            HRESULT hr = NativeMethods.libpng_set_PLTE(context.PngStructPtr, context.PngInfoPtr, pPalette, palette.Length);
            if (hr.FAILED)
            {
                libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetPLTE));
            }
        }
        GC.KeepAlive(context);
    }

    public static unsafe void SetTRNS(LibPngWriteContext context, ReadOnlySpan<ColorAlpha8> transAlpha)
    {
        ArgumentOutOfRangeException.ThrowIfZero(transAlpha.Length);

        fixed (ColorAlpha8* pTransAlpha = &transAlpha.GetPinnableReference())
        {
            // ColorAlpha8 values are passed as raw bytes, one alpha value per palette entry.
            HRESULT hr = NativeMethods.libpng_set_tRNS_palette(context.PngStructPtr, context.PngInfoPtr, (byte*)pTransAlpha, transAlpha.Length);
            if (hr.FAILED)
            {
                libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetTRNS));
            }
        }
        GC.KeepAlive(context);
    }

    public static void SetTRNS(LibPngWriteContext context, ColorGray8 gray)
    {
        HRESULT hr = NativeMethods.libpng_set_tRNS_gray(context.PngStructPtr, context.PngInfoPtr, gray.Intensity);
        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetTRNS));
        }
        GC.KeepAlive(context);
    }

    public static void SetTRNS(LibPngWriteContext context, ColorRgb48 color)
    {
        HRESULT hr = NativeMethods.libpng_set_tRNS_rgb(context.PngStructPtr, context.PngInfoPtr, color.R, color.G, color.B);
        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetTRNS));
        }
        GC.KeepAlive(context);
    }

    public static void SetPHYs(LibPngWriteContext context, uint resX, uint resY, LibPngResolutionType unitType)
    {
        NativeMethods.libpng_set_pHYs(context.PngStructPtr, context.PngInfoPtr, resX, resY, (int)unitType)
            .ThrowOnError();
        GC.KeepAlive(context);
    }

    public static void SetCompressionLevel(LibPngWriteContext context, int level)
    {
        // The level is forwarded without a range check, and a failure gets only the plain HRESULT
        // check.
        NativeMethods.libpng_set_compression_level(
            context.PngStructPtr,
            level)
            .ThrowOnError();
        GC.KeepAlive(context);
    }

    public static void SetFilter(LibPngWriteContext context, LibPngFilterType method, LibPngFilter filters)
    {
        HRESULT hr = NativeMethods.libpng_set_filter(
            context.PngStructPtr,
            (int)method,
            (int)filters);

        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.PngStructPtr, hr, nameof(SetFilter));
        }
        GC.KeepAlive(context);
    }

    public static void SetBgr(LibPngContext context)
    {
        // Accepts the base context type because this transform applies to reading and writing
        // alike.
        NativeMethods.libpng_set_bgr(context.PngStructPtr)
            .ThrowOnError();
        GC.KeepAlive(context);
    }

    public static void SetSwap(LibPngContext context)
    {
        NativeMethods.libpng_set_swap(context.PngStructPtr)
            .ThrowOnError();
        GC.KeepAlive(context);
    }
    
    public static void WriteInfo(LibPngWriteContext context)
    {
        // WriteInfo is the first write step that can push bytes through the write callback, so it
        // is the first one wrapped in a tunnel.
        using var tunnel = new ExceptionTunnel();
        HRESULT hr = NativeMethods.libpng_write_info(context.PngStructPtr, context.PngInfoPtr);
        libraryErrors.ThrowOnError(tunnel, context.PngStructPtr, hr, nameof(WriteInfo));
        GC.KeepAlive(context);
    }

    public static unsafe void WriteRow(LibPngWriteContext context, ReadOnlySpan<byte> row)
    {
        fixed (byte* ptr = &row.GetPinnableReference())
        {
            // As with ReadRow, an empty span pins to a null pointer with a length of 0.
            WriteRow(context, new ExtentPtr<byte>(ptr, row.Length));
        }
    }

    public static unsafe void WriteRow(LibPngWriteContext context, ExtentPtr<byte> row)
    {
        using var tunnel = new ExceptionTunnel();
        
        HRESULT hr = NativeMethods.libpng_write_row(context.PngStructPtr, context.PngInfoPtr, row.Ptr, checked((nuint)row.Length));
        libraryErrors.ThrowOnError(tunnel, context.PngStructPtr, hr, nameof(WriteRow));
        GC.KeepAlive(context);
    }

    public static void WriteEnd(LibPngWriteContext context)
    {
        using var tunnel = new ExceptionTunnel();
        // The final bytes flow through the callback here, so a callback exception can still
        // surface at this last step.
        HRESULT hr = NativeMethods.libpng_write_end(context.PngStructPtr, context.PngInfoPtr);
        libraryErrors.ThrowOnError(tunnel, context.PngStructPtr, hr, nameof(WriteEnd));
        GC.KeepAlive(context);
    }

    public static void SetCompressionStrategy(LibPngWriteContext context, ZLibCompressionStrategy strategy)
    {
        // The enum's numeric value is forwarded unchanged to the native side.
        NativeMethods.libpng_set_compression_strategy(context.PngStructPtr, (int)strategy)
            .ThrowOnError();
        GC.KeepAlive(context);
    }
}
