/*
 * Wraps a native libjpeg build so that JPEG images can be decoded and encoded through decompress
 * and compress contexts. Each public method checks its managed arguments and calls the matching
 * export through NativeMethods, which picks the X64 or Arm64 binding from the process
 * architecture. It then turns a failing HRESULT into an exception and holds the context alive
 * until the native call has returned. Image bytes move through managed callbacks:
 * InternalReadCallback and InternalWriteCallback match the unmanaged signatures taken by
 * libjpeg_set_source_fn and libjpeg_set_destination_fn, and each finds its delegate through a
 * GCHandle passed as user data. Calls that can run those callbacks open an ExceptionTunnel, so an
 * exception a callback records reaches libraryErrors. The methods follow libjpeg's usual order:
 * create, set source or destination, read header or set the image, adjust settings, start, move
 * scanlines, then finish or abort.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Native.LibJpeg;

internal static partial class LibJpegMethods
{
    /// <summary>
    /// Number of entries in one JPEG quantization table: one per coefficient of an 8x8 DCT block,
    /// so 8 × 8 = 64. GetQuantTable and AddQuantTable reject spans shorter than this before any
    /// pointer is pinned.
    /// </summary>
    public const int QuantTableLength = 64;
    /// <summary>
    /// Number of quantization table slots a JPEG stream can define, so valid table indexes run from
    /// 0 to 3. Index 4 or higher is rejected with ArgumentOutOfRangeException before native code
    /// sees it.
    /// </summary>
    public const int QuantTableCount = 4;
    /// <summary>
    /// A JPEG marker segment stores its length in a 16-bit field that counts the two length bytes
    /// themselves, so the payload can be at most 65535 − 2 = 65533 bytes. WriteMarker enforces this
    /// bound on the data span.
    /// </summary>
    public const int MaxMarkerDataLength = 65533;

    /// <summary>
    /// Shared error translator for every call that needs the library's own error text. It is given
    /// the library name, a function that reads the last error recorded on a cinfo pointer (through
    /// libjpeg_get_last_error), and a factory that wraps a message in a LibJpegException. Methods
    /// pass it the cinfo pointer, the failing HRESULT and their own name.
    /// </summary>
    private static readonly NativeLibraryErrors libraryErrors = new(
        "libjpeg",
        static unownedCinfoPtr => NativeMethods.libjpeg_get_last_error(unownedCinfoPtr),
        static message => new LibJpegException(message));

    /// <summary>
    /// Queries the native build for its version numbers and returns them as a named tuple. Neither
    /// value is interpreted here; they are only converted from uint to int.
    /// </summary>
    public static (int LibraryMajorVersion, int LibJpegTurboMinorVersion) GetVersion()
    {
        // Both numbers come back as out parameters. ThrowOnError is not given a cinfo pointer,
        // because there is no context yet, so a failure is reported from the HRESULT alone.
        NativeMethods.libjpeg_get_version(out uint libVersion, out uint turboVersionNumber)
            .ThrowOnError();

        // Checked conversions throw OverflowException instead of wrapping to a negative int. For
        // example, 0x80000000 would otherwise become −2147483648.
        int libraryMajorVersion = checked((int)libVersion);
        int libjpegTurboMinorVersion = checked((int)turboVersionNumber);
        return (libraryMajorVersion, libjpegTurboMinorVersion);
    }

    /// <summary>
    /// Allocates native decompression state and wraps the returned pointer in a new context. Every
    /// later decompress call here reaches that state through the context's CinfoPtr.
    /// </summary>
    public static LibJpegDecompressContext CreateDecompressContext()
    {
        // If creation fails, ThrowOnError throws before a context object is built, so no context
        // is created around an unset pointer.
        NativeMethods.libjpeg_create_decompress(out nint cinfoPtr).ThrowOnError();
        return new(cinfoPtr);
    }

    /// <summary>
    /// Releases native decompression state given only the raw pointer, with no context object
    /// involved. A failure HRESULT is turned into an exception by the plain HRESULT check, without
    /// the per-context error text.
    /// </summary>
    internal static void DestroyDecompress(nint cinfoPtr)
    {
        NativeMethods.libjpeg_destroy_decompress(cinfoPtr).ThrowOnError();
    }

    /// <summary>
    /// Installs the managed read callback that supplies compressed bytes to the decoder. The
    /// delegate type LibJpegReadCallback is what InternalReadCallback later recovers from the
    /// user-data handle.
    /// </summary>
    public static unsafe void SetSourceFn(
        LibJpegDecompressContext context,
        LibJpegReadCallback callback)
    {
        // The context's InstallCallback receives the delegate, the cinfo pointer and the address
        // of SetSourceFnCore, and returns the resulting HRESULT. Registration is routed through
        // the context rather than calling libjpeg_set_source_fn directly here.
        HRESULT hr = context.InstallCallback(
            callback,
            context.CinfoPtr,
            &SetSourceFnCore);

        // Only a failed HRESULT triggers a lookup of the library's last error for this cinfo. The
        // method name is passed so the exception can say which wrapper failed.
        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.CinfoPtr, hr, nameof(SetSourceFn));
        }
    }

    /// <summary>
    /// Parses the JPEG header from the installed source. requireImage is passed to libjpeg as 1 or
    /// 0, and the native result code is returned as a LibJpegReadHeaderResult.
    /// </summary>
    public static unsafe LibJpegReadHeaderResult ReadHeader(
        LibJpegDecompressContext context,
        bool requireImage)
    {
        // Reading the header pulls bytes through the read callback, so a tunnel is open for the
        // whole native call. An exception thrown by the managed callback is recorded through
        // ExceptionTunnel.SetException and can be surfaced by ThrowOnError below. Disposal at the
        // end of the method closes the tunnel.
        using var exceptionTunnel = new ExceptionTunnel();

        // The bool is converted by hand to 1 or 0 because the native parameter is a plain int.
        var hr = NativeMethods.libjpeg_read_header(
            context.CinfoPtr,
            requireImage ? 1 : 0,
            out int result);

        // Checks the HRESULT together with the tunnel and the cinfo pointer. A failure caused by a
        // callback can then be reported with the callback's own exception, and other failures with
        // the library's last-error text.
        libraryErrors.ThrowOnError(
            exceptionTunnel,
            context.CinfoPtr,
            hr,
            nameof(ReadHeader));

        // Keeps the context reachable until after the native call. Without it the context could be
        // collected, and any cleanup it owns could run, while native code was still using the
        // pointer read from CinfoPtr.
        GC.KeepAlive(context);
        // The native int is cast straight to the enum. An unexpected value yields an undefined
        // enum member and does not throw.
        return (LibJpegReadHeaderResult)result;
    }

    /// <summary>
    /// Returns the image description the decoder holds, normally after ReadHeader has parsed it.
    /// The plain HRESULT check is used, so a failure carries no library message.
    /// </summary>
    public static LibJpegImageInfo GetImageInfo(LibJpegDecompressContext context)
    {
        NativeMethods.libjpeg_get_image_info(
            context.CinfoPtr,
            out var info).ThrowOnError();
        
        // Prevents the context from being collected while the native call used its pointer, as in
        // every context-taking wrapper here.
        GC.KeepAlive(context);
        return info;
    }

    /// <summary>
    /// Returns the description of one image component. Only the lower bound of the index is checked
    /// here; an index past the component count is left for the native side to report as a failed
    /// HRESULT.
    /// </summary>
    public static LibJpegComponentInfo GetComponentInfo(
        LibJpegDecompressContext context,
        int componentIndex)
    {
        // Rejects negative indexes in managed code so they are never passed to native code.
        ArgumentOutOfRangeException.ThrowIfNegative(componentIndex);
        NativeMethods.libjpeg_get_component_info(
                context.CinfoPtr,
                componentIndex,
                out var info)
            .ThrowOnError();

        GC.KeepAlive(context);
        return info;
    }

    /// <summary>
    /// Copies one of the decoder's quantization tables into quantValues and reports whether that
    /// table slot is in use. Returns false for an empty slot; the span's contents are then whatever
    /// the native side left in them.
    /// </summary>
    public static unsafe bool GetQuantTable(
        LibJpegDecompressContext context,
        int tableIndex,
        Span<ushort> quantValues)
    {
        // Together with the next line this limits tableIndex to 0 through QuantTableCount − 1. For
        // example, 3 passes and 4 throws.
        ArgumentOutOfRangeException.ThrowIfNegative(tableIndex);
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(tableIndex, QuantTableCount);
        // The span must hold at least 64 values. A longer span is allowed, and its full length is
        // passed on.
        ArgumentOutOfRangeException.ThrowIfLessThan(quantValues.Length, QuantTableLength);
        
        // The span must stay pinned while native code writes into it. Because the length check
        // above passed, the span is not empty and the pinned pointer is not null.
        fixed (ushort* pQuantValues = &quantValues.GetPinnableReference())
        {
            // The full span length goes along with the pointer so the native side knows how far it
            // may write. For example, a 100-element span passes 100, not 64.
            NativeMethods.libjpeg_get_quant_table(
                    context.CinfoPtr,
                    tableIndex,
                    pQuantValues,
                    (nuint)quantValues.Length,
                    out int present)
                .ThrowOnError();

            GC.KeepAlive(context);
            // Any nonzero value from native code counts as present, not just 1.
            return present != 0;
        }
    }

    /// <summary>
    /// Chooses the color space the decoder converts pixels into. The enum is passed as its
    /// underlying int, so its values must match the native library's color-space numbering.
    /// </summary>
    public static void SetOutColorSpace(LibJpegDecompressContext context, LibJpegColorSpace colorSpace)
    {
        NativeMethods.libjpeg_set_out_color_space(
                context.CinfoPtr,
                (int)colorSpace)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Picks the inverse-DCT algorithm for decoding. A separate overload takes a compress context
    /// and sets the forward DCT method through a different export.
    /// </summary>
    public static void SetDctMethod(LibJpegDecompressContext context, LibJpegDctMethod dctMethod)
    {
        NativeMethods.libjpeg_set_dct_method_decompress(
                context.CinfoPtr,
                (int)dctMethod)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Turns libjpeg's smoothing upsampler for subsampled chroma on or off. The bool becomes 1 or 0
    /// for the native int parameter.
    /// </summary>
    public static void SetDoFancyUpsampling(LibJpegDecompressContext context, bool doFancyUpsampling)
    {
        NativeMethods.libjpeg_set_do_fancy_upsampling(
                context.CinfoPtr,
                doFancyUpsampling ? 1 : 0)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Enables or disables block smoothing during decoding, with the same bool-to-int mapping as
    /// the other toggles.
    /// </summary>
    public static void SetDoBlockSmoothing(LibJpegDecompressContext context, bool doBlockSmoothing)
    {
        NativeMethods.libjpeg_set_do_block_smoothing(
                context.CinfoPtr,
                doBlockSmoothing ? 1 : 0)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Starts decompression once header and settings are in place. It can pull source data through
    /// the read callback, so it runs under an ExceptionTunnel like ReadHeader does.
    /// </summary>
    public static void StartDecompress(LibJpegDecompressContext context)
    {
        using var exceptionTunnel = new ExceptionTunnel();

        var hr = NativeMethods.libjpeg_start_decompress(context.CinfoPtr);
        // A callback failure or library error during startup is thrown here, tagged with this
        // method's name.
        libraryErrors.ThrowOnError(exceptionTunnel, context.CinfoPtr, hr, nameof(StartDecompress));
        GC.KeepAlive(context);
    }

    /// <summary>
    /// Returns the output dimensions and format the decoder will produce. These may differ from the
    /// header's image info once output settings such as color space are applied and StartDecompress
    /// has run.
    /// </summary>
    public static LibJpegOutputInfo GetOutputInfo(LibJpegDecompressContext context)
    {
        NativeMethods.libjpeg_get_output_info(
            context.CinfoPtr,
            out var info).ThrowOnError();

        GC.KeepAlive(context);
        return info;
    }

    /// <summary>
    /// Span convenience overload. It pins the managed buffer only for the duration of the read and
    /// forwards to the ExtentPtr overload, which does the validation.
    /// </summary>
    public static unsafe int ReadScanlines(
        LibJpegDecompressContext context,
        Span<byte> buffer,
        int maxLines)
    {
        // GetPinnableReference on an empty span returns a null reference, so an empty buffer
        // arrives as a null pointer with length 0.
        fixed (byte* pBuffer = &buffer.GetPinnableReference())
        {
            // Wraps the pinned pointer and span length so both overloads share one native call
            // path.
            var winmdSpan = new ExtentPtr<byte>(pBuffer, buffer.Length);
            return ReadScanlines(context, winmdSpan, maxLines);
        }
    }

    /// <summary>
    /// Reads up to maxLines decoded rows into the caller's memory and returns how many were
    /// produced. The caller must keep the memory behind the ExtentPtr valid for the call; nothing
    /// is pinned here.
    /// </summary>
    public static unsafe int ReadScanlines(
        LibJpegDecompressContext context,
        ExtentPtr<byte> buffer,
        int maxLines)
    {
        // Zero or negative counts are rejected. A positive count fits in uint, so the cast below
        // cannot change its value.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(maxLines);

        // Row reading may pull more compressed data through the read callback, so a callback
        // exception has to be carried out of the native call.
        using var exceptionTunnel = new ExceptionTunnel();

        // The buffer length is cast with checked, so a negative length throws OverflowException
        // instead of becoming a huge unsigned size.
        var hr = NativeMethods.libjpeg_read_scanlines(
            context.CinfoPtr,
            buffer.Ptr,
            checked((nuint)buffer.Length),
            (uint)maxLines,
            out uint linesRead);

        libraryErrors.ThrowOnError(exceptionTunnel, context.CinfoPtr, hr, nameof(ReadScanlines));

        GC.KeepAlive(context);
        // The count of rows read is converted back with a checked cast. A value above int.MaxValue
        // would throw rather than wrap negative.
        return checked((int)linesRead);
    }

    /// <summary>
    /// Completes decompression after the rows have been read. It is still wrapped in a tunnel
    /// because it can consume remaining input through the read callback.
    /// </summary>
    public static void FinishDecompress(LibJpegDecompressContext context)
    {
        using var exceptionTunnel = new ExceptionTunnel();

        var hr = NativeMethods.libjpeg_finish_decompress(context.CinfoPtr);
        libraryErrors.ThrowOnError(exceptionTunnel, context.CinfoPtr, hr, nameof(FinishDecompress));
        GC.KeepAlive(context);
    }

    /// <summary>
    /// Stops decompression partway through. No tunnel is opened for this call, and failures are
    /// reported through the library's last error for this cinfo.
    /// </summary>
    public static void AbortDecompress(LibJpegDecompressContext context)
    {
        var hr = NativeMethods.libjpeg_abort_decompress(context.CinfoPtr);

        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.CinfoPtr, hr, nameof(AbortDecompress));
        }

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Allocates native compression state and wraps the pointer in a new compress context,
    /// mirroring CreateDecompressContext.
    /// </summary>
    public static LibJpegCompressContext CreateCompressContext()
    {
        // A failed create throws here, before the context constructor runs.
        NativeMethods.libjpeg_create_compress(out nint cinfoPtr).ThrowOnError();
        return new(cinfoPtr);
    }

    /// <summary>
    /// Releases native compression state given only the raw pointer. A failure is checked from the
    /// HRESULT alone.
    /// </summary>
    internal static void DestroyCompress(nint cinfoPtr)
    {
        NativeMethods.libjpeg_destroy_compress(cinfoPtr).ThrowOnError();
    }

    /// <summary>
    /// Installs the delegate that receives encoded bytes. It is an Action over an ExtentPtr, the
    /// shape InternalWriteCallback invokes, and it has no return value.
    /// </summary>
    public static unsafe void SetDestinationFn(
        LibJpegCompressContext context,
        Action<ExtentPtr<byte>> callback)
    {
        // Registration goes through the context's InstallCallback with the address of
        // SetDestinationFnCore, in the same way SetSourceFn installs the reader.
        HRESULT hr = context.InstallCallback(
            callback,
            context.CinfoPtr,
            &SetDestinationFnCore);

        // On failure, the library's last error for this cinfo becomes the exception message.
        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.CinfoPtr, hr, nameof(SetDestinationFn));
        }
    }

    /// <summary>
    /// Declares the input image to the encoder: size, channels per pixel and the color space of the
    /// supplied pixels. This usually precedes the other compression settings, because libjpeg
    /// derives its defaults from the input color space.
    /// </summary>
    public static void SetImage(
        LibJpegCompressContext context,
        int imageWidth,
        int imageHeight,
        int inputComponents,
        LibJpegColorSpace inColorSpace)
    {
        // All three values must be at least 1. After these checks the width and height casts to
        // uint below cannot wrap.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(imageWidth);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(imageHeight);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(inputComponents);

        // The enum is passed as its int value, and inputComponents keeps its signed type to match
        // the native parameter.
        var hr = NativeMethods.libjpeg_set_image(
            context.CinfoPtr,
            (uint)imageWidth,
            (uint)imageHeight,
            inputComponents,
            (int)inColorSpace);

        // On failure, the library's last error for this cinfo becomes the exception message, as
        // for the other setup calls.
        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.CinfoPtr, hr, nameof(SetImage));
        }

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Sets the color space written into the JPEG file, which may differ from the input color space
    /// given to SetImage.
    /// </summary>
    public static void SetColorspace(
        LibJpegCompressContext context,
        LibJpegColorSpace colorSpace)
    {
        var hr = NativeMethods.libjpeg_set_colorspace(
            context.CinfoPtr,
            (int)colorSpace);

        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.CinfoPtr, hr, nameof(SetColorspace));
        }

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Sets the encoder's quality level. No range check is done here; the value goes straight to
    /// native code, and any rejection comes back as a failed HRESULT with the library's message.
    /// </summary>
    public static void SetQuality(
        LibJpegCompressContext context,
        int quality,
        bool forceBaseline)
    {
        var hr = NativeMethods.libjpeg_set_quality(
            context.CinfoPtr,
            quality,
            forceBaseline ? 1 : 0);

        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.CinfoPtr, hr, nameof(SetQuality));
        }

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Installs a custom quantization table in one of the four slots. basicTable supplies the base
    /// values, and scaleFactor and forceBaseline go straight to native code.
    /// </summary>
    public static unsafe void AddQuantTable(
        LibJpegCompressContext context,
        int tableIndex,
        ReadOnlySpan<ushort> basicTable,
        int scaleFactor,
        bool forceBaseline)
    {
        // These three checks mirror GetQuantTable: the index must be 0 through 3 and the table at
        // least 64 entries long.
        ArgumentOutOfRangeException.ThrowIfNegative(tableIndex);
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(tableIndex, QuantTableCount);
        ArgumentOutOfRangeException.ThrowIfLessThan(basicTable.Length, QuantTableLength);

        // The read-only span is pinned the same way as a writable one. The length check guarantees
        // a non-null pointer.
        fixed (ushort* pBasicTable = &basicTable.GetPinnableReference())
        {
            // The whole span length is passed, so a table longer than 64 entries reaches native
            // code intact.
            HRESULT hr = NativeMethods.libjpeg_add_quant_table(
                context.CinfoPtr,
                tableIndex,
                pBasicTable,
                (nuint)basicTable.Length,
                scaleFactor,
                forceBaseline ? 1 : 0);

            // The failure check stays inside the fixed block; the table is unpinned only after
            // native code has returned and any exception has been thrown.
            if (hr.FAILED)
            {
                libraryErrors.ThrowLastError(context.CinfoPtr, hr, nameof(AddQuantTable));
            }
        }

        // The context is kept alive past the native call, after the fixed block has ended.
        GC.KeepAlive(context);
    }

    /// <summary>
    /// Sets the horizontal and vertical sampling factors of one component, for example 2 and 2 on
    /// luma for 4:2:0 chroma subsampling. Only the component index is checked here; the factors are
    /// passed unchanged.
    /// </summary>
    public static void SetComponentSampling(
        LibJpegCompressContext context,
        int componentIndex,
        int hSampFactor,
        int vSampFactor)
    {
        // Negative component indexes are stopped here. An index beyond the component count is left
        // to native code.
        ArgumentOutOfRangeException.ThrowIfNegative(componentIndex);
        
        NativeMethods.libjpeg_set_component_sampling(
                context.CinfoPtr,
                componentIndex,
                hSampFactor,
                vSampFactor)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Chooses which of the four quantization table slots a component uses when it is encoded.
    /// </summary>
    public static void SetComponentQuantTable(
        LibJpegCompressContext context,
        int componentIndex,
        int quantTableNo)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(componentIndex);
        ArgumentOutOfRangeException.ThrowIfNegative(quantTableNo);
        // With the previous check this limits quantTableNo to 0 through 3, the same slot range
        // AddQuantTable fills.
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(quantTableNo, QuantTableCount);
        
        NativeMethods.libjpeg_set_component_quant_table(
                context.CinfoPtr,
                componentIndex,
                quantTableNo)
            .ThrowOnError();
        
        GC.KeepAlive(context);
    }

    /// <summary>
    /// Turns the JFIF APP0 header on or off in the output stream. The bool becomes 1 or 0.
    /// </summary>
    public static void SetWriteJfifHeader(LibJpegCompressContext context, bool writeJfifHeader)
    {
        NativeMethods.libjpeg_set_write_JFIF_header(
                context.CinfoPtr,
                writeJfifHeader ? 1 : 0)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Sets the JFIF version bytes written into that header. The bytes are passed unchanged, with
    /// no range check.
    /// </summary>
    public static void SetJfifVersion(LibJpegCompressContext context, byte majorVersion, byte minorVersion)
    {
        NativeMethods.libjpeg_set_JFIF_version(
                context.CinfoPtr,
                majorVersion,
                minorVersion)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Records pixel density in the JFIF header. The density unit enum is narrowed to a byte, so
    /// its values must fit the one-byte native field.
    /// </summary>
    public static void SetDensity(
        LibJpegCompressContext context,
        LibJpegDensityUnit densityUnit,
        ushort xDensity,
        ushort yDensity)
    {
        NativeMethods.libjpeg_set_density(
                context.CinfoPtr,
                (byte)densityUnit,
                xDensity,
                yDensity)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Turns the Adobe APP14 marker on or off in the output. The bool becomes 1 or 0.
    /// </summary>
    public static void SetWriteAdobeMarker(LibJpegCompressContext context, bool writeAdobeMarker)
    {
        NativeMethods.libjpeg_set_write_Adobe_marker(
                context.CinfoPtr,
                writeAdobeMarker ? 1 : 0)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Turns optimized Huffman coding on or off. The bool becomes 1 or 0, as for the other toggles.
    /// </summary>
    public static void SetOptimizeCoding(LibJpegCompressContext context, bool optimizeCoding)
    {
        NativeMethods.libjpeg_set_optimize_coding(
                context.CinfoPtr,
                optimizeCoding ? 1 : 0)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Sets the restart marker spacing counted in MCUs. Zero passes the check; negatives throw
    /// before the cast to uint, so a value such as −1 can never become 4294967295.
    /// </summary>
    public static void SetRestartInterval(LibJpegCompressContext context, int restartInterval)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(restartInterval);

        NativeMethods.libjpeg_set_restart_interval(
                context.CinfoPtr,
                (uint)restartInterval)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Sets restart marker spacing counted in MCU rows. Negatives are rejected; the signed int
    /// reaches native code unchanged.
    /// </summary>
    public static void SetRestartInRows(LibJpegCompressContext context, int restartInRows)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(restartInRows);
        
        NativeMethods.libjpeg_set_restart_in_rows(
                context.CinfoPtr,
                restartInRows)
            .ThrowOnError();
        
        GC.KeepAlive(context);
    }

    /// <summary>
    /// Compress-side overload of SetDctMethod. It is chosen by context type and calls a separate
    /// native export for the forward DCT.
    /// </summary>
    public static void SetDctMethod(LibJpegCompressContext context, LibJpegDctMethod dctMethod)
    {
        NativeMethods.libjpeg_set_dct_method_compress(
                context.CinfoPtr,
                (int)dctMethod)
            .ThrowOnError();

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Asks the encoder to set up a standard progressive scan script. On failure, the library's
    /// last error for this cinfo is reported.
    /// </summary>
    public static void SimpleProgression(LibJpegCompressContext context)
    {
        HRESULT hr = NativeMethods.libjpeg_simple_progression(context.CinfoPtr);

        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.CinfoPtr, hr, nameof(SimpleProgression));
        }

        GC.KeepAlive(context);
    }

    /// <summary>
    /// Begins compression once image and settings are fixed. writeAllTables is passed as 1 or 0 and
    /// controls whether libjpeg writes every table into the stream.
    /// </summary>
    public static void StartCompress(
        LibJpegCompressContext context,
        bool writeAllTables)
    {
        // Starting compression can emit header bytes through the write callback, so a callback
        // exception must be able to cross the native call.
        using var exceptionTunnel = new ExceptionTunnel();

        // The bool becomes 1 or 0 for the native int parameter.
        var hr = NativeMethods.libjpeg_start_compress(
            context.CinfoPtr,
            writeAllTables ? 1 : 0);

        // Callback failures and library errors during startup surface here, tagged with this
        // method's name.
        libraryErrors.ThrowOnError(exceptionTunnel, context.CinfoPtr, hr, nameof(StartCompress));
        GC.KeepAlive(context);
    }

    /// <summary>
    /// Writes one marker segment with the given payload, normally between StartCompress and the
    /// first scanline. The marker byte is widened to int for the native call.
    /// </summary>
    public static unsafe void WriteMarker(
        LibJpegCompressContext context,
        byte marker,
        ReadOnlySpan<byte> data)
    {
        // A payload longer than 65533 bytes would not fit the segment's 16-bit length field, so it
        // is rejected before reaching native code.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(
            data.Length,
            MaxMarkerDataLength);

        // Writing a marker can push bytes through the write callback, so a tunnel is opened around
        // the call.
        using var exceptionTunnel = new ExceptionTunnel();

        // An empty payload pins to a null pointer with length 0, since GetPinnableReference
        // returns a null reference for empty spans.
        fixed (byte* pData = &data.GetPinnableReference())
        {
            // Pointer and length are passed separately; native code reads exactly data.Length
            // bytes from the pinned span.
            var hr = NativeMethods.libjpeg_write_marker(
                context.CinfoPtr,
                marker,
                pData,
                (nuint)data.Length);

            // The check runs inside the fixed block, so the payload stays pinned until any error
            // has been raised.
            libraryErrors.ThrowOnError(
                exceptionTunnel,
                context.CinfoPtr,
                hr,
                nameof(WriteMarker));
        }

        // The context is kept alive past the fixed block and the native call.
        GC.KeepAlive(context);
    }

    /// <summary>
    /// Span convenience overload for encoding. It pins the input rows for the call and forwards to
    /// the ExtentPtr overload, which checks numLines.
    /// </summary>
    public static unsafe int WriteScanlines(
        LibJpegCompressContext context,
        ReadOnlySpan<byte> buffer,
        int numLines)
    {
        // An empty span pins to a null pointer with length 0 and is forwarded unchanged.
        fixed (byte* pBuffer = &buffer.GetPinnableReference())
        {
            var winmdSpan = new ExtentPtr<byte>(pBuffer, buffer.Length);
            return WriteScanlines(
                context,
                winmdSpan,
                numLines);
        }
    }

    /// <summary>
    /// Feeds up to numLines rows of input pixels to the encoder and returns how many were accepted.
    /// The caller keeps the memory behind the ExtentPtr valid for the call.
    /// </summary>
    public static unsafe int WriteScanlines(
        LibJpegCompressContext context,
        ExtentPtr<byte> buffer,
        int numLines)
    {
        // The row count must be positive, which also makes the later cast to uint lossless.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(numLines);

        // Encoding rows can flush output through the write callback, so its exceptions are
        // tunneled.
        using var exceptionTunnel = new ExceptionTunnel();

        // A negative buffer length fails the checked cast and throws OverflowException before
        // native code runs.
        var hr = NativeMethods.libjpeg_write_scanlines(
            context.CinfoPtr,
            buffer.Ptr,
            checked((nuint)buffer.Length),
            (uint)numLines,
            out uint linesWritten);

        libraryErrors.ThrowOnError(exceptionTunnel, context.CinfoPtr, hr, nameof(WriteScanlines));

        GC.KeepAlive(context);
        // The number of rows the encoder accepted may be less than numLines. A value above
        // int.MaxValue throws instead of wrapping.
        return checked((int)linesWritten);
    }

    /// <summary>
    /// Completes compression and writes the end of the stream. It runs under a tunnel because the
    /// final bytes go out through the write callback.
    /// </summary>
    public static void FinishCompress(LibJpegCompressContext context)
    {
        using var exceptionTunnel = new ExceptionTunnel();

        var hr = NativeMethods.libjpeg_finish_compress(context.CinfoPtr);
        libraryErrors.ThrowOnError(exceptionTunnel, context.CinfoPtr, hr, nameof(FinishCompress));
        GC.KeepAlive(context);
    }

    /// <summary>
    /// Stops compression partway through. There is no tunnel; errors come from the library's last
    /// error for this cinfo.
    /// </summary>
    public static void AbortCompress(LibJpegCompressContext context)
    {
        HRESULT hr = NativeMethods.libjpeg_abort_compress(context.CinfoPtr);

        if (hr.FAILED)
        {
            libraryErrors.ThrowLastError(context.CinfoPtr, hr, nameof(AbortCompress));
        }

        GC.KeepAlive(context);
    }

    private static partial class NativeMethods
    {
        /// <summary>
        /// DllImportSearchPath.AssemblyDirectory makes the runtime look for the native DLL only in
        /// the directory of the assembly that declares the import. Each binding in X64 and Arm64
        /// applies it.
        /// </summary>
        private const DllImportSearchPath dllImportSearchPath = DllImportSearchPath.AssemblyDirectory;

        /// <summary>
        /// Every dispatcher in this class has the same form. It switches on
        /// RuntimeInformation.ProcessArchitecture, calls the X64 or Arm64 binding and casts the raw
        /// int result to HRESULT. Any other architecture throws PlatformNotSupportedException. The
        /// switch uses the process architecture, not the OS architecture, so an x64 process running
        /// under emulation on Arm64 Windows loads the x64 DLL.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_get_version(out uint libVersion, out uint turboVersionNumber)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_get_version(out libVersion, out turboVersionNumber),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_get_version(out libVersion, out turboVersionNumber),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// This dispatcher returns the raw nint from native code with no HRESULT cast.
        /// libraryErrors uses it to read the last error recorded on a cinfo pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static nint libjpeg_get_last_error(nint cinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => X64.libjpeg_get_last_error(cinfo),
                Architecture.Arm64 => Arm64.libjpeg_get_last_error(cinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Out parameters pass straight through the switch; whichever binding runs assigns ppCinfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_create_decompress(out nint ppCinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_create_decompress(out ppCinfo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_create_decompress(out ppCinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_destroy_decompress(nint cinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_destroy_decompress(cinfo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_destroy_decompress(cinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Takes an unmanaged Stdcall function pointer whose shape, (buffer, capacity, pointer to
        /// bytes read, user data) returning int, matches InternalReadCallback.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libjpeg_set_source_fn(
            nint cinfo,
            delegate* unmanaged[Stdcall]<void*, nuint, nuint*, void*, int> readCallback,
            void* pUserData)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_source_fn(cinfo, readCallback, pUserData),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_source_fn(cinfo, readCallback, pUserData),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// requireImage is already an int here; the bool-to-int mapping happens in ReadHeader.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_read_header(nint cinfo, int requireImage, out int result)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_read_header(cinfo, requireImage, out result),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_read_header(cinfo, requireImage, out result),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_get_image_info(nint cinfo, out LibJpegImageInfo info)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_get_image_info(cinfo, out info),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_get_image_info(cinfo, out info),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_get_component_info(nint cinfo, int componentIndex, out LibJpegComponentInfo info)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_get_component_info(cinfo, componentIndex, out info),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_get_component_info(cinfo, componentIndex, out info),
                _ => throw new PlatformNotSupportedException()
            };
        }
        
        /// <summary>
        /// The pointer and length are passed on untouched; pinning and range checks happen in
        /// GetQuantTable.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libjpeg_get_quant_table(
            nint cinfo,
            int tableIndex,
            ushort* pQuantValues,
            nuint quantValuesLength,
            out int present)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_get_quant_table(
                    cinfo,
                    tableIndex,
                    pQuantValues,
                    quantValuesLength,
                    out present),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_get_quant_table(
                    cinfo,
                    tableIndex,
                    pQuantValues,
                    quantValuesLength,
                    out present),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_out_color_space(nint cinfo, int colorSpace)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_out_color_space(cinfo, colorSpace),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_out_color_space(cinfo, colorSpace),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_dct_method_decompress(nint cinfo, int dctMethod)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_dct_method_decompress(cinfo, dctMethod),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_dct_method_decompress(cinfo, dctMethod),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_do_fancy_upsampling(nint cinfo, int doFancyUpsampling)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_do_fancy_upsampling(cinfo, doFancyUpsampling),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_do_fancy_upsampling(cinfo, doFancyUpsampling),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_do_block_smoothing(nint cinfo, int doBlockSmoothing)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_do_block_smoothing(cinfo, doBlockSmoothing),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_do_block_smoothing(cinfo, doBlockSmoothing),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_start_decompress(nint cinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_start_decompress(cinfo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_start_decompress(cinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_get_output_info(nint cinfo, out LibJpegOutputInfo info)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_get_output_info(cinfo, out info),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_get_output_info(cinfo, out info),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Receives a raw buffer pointer and byte length. The caller pins or owns the memory for
        /// the duration of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libjpeg_read_scanlines(
            nint cinfo,
            void* pBuffer,
            nuint bufferLength,
            uint maxLines,
            out uint linesRead)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_read_scanlines(
                    cinfo,
                    pBuffer,
                    bufferLength,
                    maxLines,
                    out linesRead),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_read_scanlines(
                    cinfo,
                    pBuffer,
                    bufferLength,
                    maxLines,
                    out linesRead),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_finish_decompress(nint cinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_finish_decompress(cinfo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_finish_decompress(cinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_abort_decompress(nint cinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_abort_decompress(cinfo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_abort_decompress(cinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Compress-side counterpart of libjpeg_create_decompress, with the same out-parameter
        /// pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_create_compress(out nint ppCinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_create_compress(out ppCinfo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_create_compress(out ppCinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_destroy_compress(nint cinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_destroy_compress(cinfo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_destroy_compress(cinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// The write callback shape, (data, length, user data) returning int, matches
        /// InternalWriteCallback. Unlike the read side, there is no out count.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libjpeg_set_destination_fn(
            nint cinfo,
            delegate* unmanaged[Stdcall]<void*, nuint, void*, int> writeCallback,
            void* pUserData)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_destination_fn(cinfo, writeCallback, pUserData),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_destination_fn(cinfo, writeCallback, pUserData),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Width and height arrive as uint, already known to be positive from SetImage.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_image(
            nint cinfo,
            uint imageWidth,
            uint imageHeight,
            int inputComponents,
            int inColorSpace)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_image(
                    cinfo,
                    imageWidth,
                    imageHeight,
                    inputComponents,
                    inColorSpace),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_image(
                    cinfo,
                    imageWidth,
                    imageHeight,
                    inputComponents,
                    inColorSpace),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libjpeg_set_colorspace(nint cinfo, int colorSpace)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_colorspace(cinfo, colorSpace),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_colorspace(cinfo, colorSpace),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_quality(
            nint cinfo,
            int quality,
            int forceBaseline)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_quality(
                    cinfo,
                    quality,
                    forceBaseline),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_quality(
                    cinfo,
                    quality,
                    forceBaseline),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// The table pointer is pinned by AddQuantTable for as long as this call runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libjpeg_add_quant_table(
            nint cinfo,
            int tableIndex,
            ushort* pBasicTable,
            nuint basicTableLength,
            int scaleFactor,
            int forceBaseline)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_add_quant_table(
                    cinfo,
                    tableIndex,
                    pBasicTable,
                    basicTableLength,
                    scaleFactor,
                    forceBaseline),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_add_quant_table(
                    cinfo,
                    tableIndex,
                    pBasicTable,
                    basicTableLength,
                    scaleFactor,
                    forceBaseline),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_component_sampling(
            nint cinfo,
            int componentIndex,
            int hSampFactor,
            int vSampFactor)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_component_sampling(
                    cinfo,
                    componentIndex,
                    hSampFactor,
                    vSampFactor),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_component_sampling(
                    cinfo,
                    componentIndex,
                    hSampFactor,
                    vSampFactor),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_component_quant_table(
            nint cinfo,
            int componentIndex,
            int quantTableNo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_component_quant_table(
                    cinfo,
                    componentIndex,
                    quantTableNo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_component_quant_table(
                    cinfo,
                    componentIndex,
                    quantTableNo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_write_JFIF_header(nint cinfo, int writeJfifHeader)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_write_JFIF_header(
                    cinfo,
                    writeJfifHeader),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_write_JFIF_header(
                    cinfo,
                    writeJfifHeader),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_JFIF_version(nint cinfo, byte majorVersion, byte minorVersion)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_JFIF_version(
                    cinfo,
                    majorVersion,
                    minorVersion),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_JFIF_version(
                    cinfo,
                    majorVersion,
                    minorVersion),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// densityUnit is a byte here, matching the byte cast in SetDensity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_density(
            nint cinfo,
            byte densityUnit,
            ushort xDensity,
            ushort yDensity)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_density(
                    cinfo,
                    densityUnit,
                    xDensity,
                    yDensity),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_density(
                    cinfo,
                    densityUnit,
                    xDensity,
                    yDensity),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_write_Adobe_marker(nint cinfo, int writeAdobeMarker)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_write_Adobe_marker(
                    cinfo,
                    writeAdobeMarker),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_write_Adobe_marker(
                    cinfo,
                    writeAdobeMarker),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_optimize_coding(nint cinfo, int optimizeCoding)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_optimize_coding(cinfo, optimizeCoding),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_optimize_coding(cinfo, optimizeCoding),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// The interval is unsigned at this level; SetRestartInterval has already rejected
        /// negatives.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_restart_interval(nint cinfo, uint restartInterval)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_restart_interval(cinfo, restartInterval),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_restart_interval(cinfo, restartInterval),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_restart_in_rows(nint cinfo, int restartInRows)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_restart_in_rows(cinfo, restartInRows),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_restart_in_rows(cinfo, restartInRows),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_set_dct_method_compress(nint cinfo, int dctMethod)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_set_dct_method_compress(cinfo, dctMethod),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_set_dct_method_compress(cinfo, dctMethod),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_simple_progression(nint cinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_simple_progression(cinfo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_simple_progression(cinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_start_compress(
            nint cinfo,
            int writeAllTables)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_start_compress(cinfo, writeAllTables),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_start_compress(cinfo, writeAllTables),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// The marker is an int at this level even though WriteMarker takes a byte, so the widening
        /// happens implicitly at the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libjpeg_write_marker(nint cinfo, int marker, void* pData, nuint length)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_write_marker(cinfo, marker, pData, length),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_write_marker(cinfo, marker, pData, length),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Mirrors libjpeg_read_scanlines with a numLines count and an out count of rows written.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libjpeg_write_scanlines(
            nint cinfo,
            void* pBuffer,
            nuint bufferLength,
            uint numLines,
            out uint linesWritten)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_write_scanlines(
                    cinfo,
                    pBuffer,
                    bufferLength,
                    numLines,
                    out linesWritten),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_write_scanlines(
                    cinfo,
                    pBuffer,
                    bufferLength,
                    numLines,
                    out linesWritten),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_finish_compress(nint cinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_finish_compress(cinfo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_finish_compress(cinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Last dispatcher. Like libjpeg_abort_decompress it has no tunnel around it at the call
        /// site.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libjpeg_abort_compress(nint cinfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => (HRESULT)X64.libjpeg_abort_compress(cinfo),
                Architecture.Arm64 => (HRESULT)Arm64.libjpeg_abort_compress(cinfo),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [SuppressUnmanagedCodeSecurity]
        private static unsafe partial class X64
        {
            /// <summary>
            /// The x64 native build. Every declaration in this class binds to an export of this DLL
            /// by exact name.
            /// </summary>
            private const string DllName = "PaintDotNet.Native.x64.dll";

            /// <summary>
            /// Every binding here that has an out parameter is declared with LibraryImport, which
            /// generates its marshalling at compile time; the others use DllImport. Both forms
            /// share the same search path and Stdcall convention. On x64 and Arm64 there is a
            /// single native calling convention, so Stdcall does not change the generated call.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_get_version(out uint libVersion, out uint turboVersionNumber);

            /// <summary>
            /// ExactSpelling = true stops the runtime from trying suffixed variants of the entry
            /// point name, so the export must be named exactly libjpeg_get_last_error.
            /// </summary>
            [DllImport(DllName, EntryPoint = "libjpeg_get_last_error", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern nint libjpeg_get_last_error(nint cinfo);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_create_decompress(out nint ppCinfo);

            [DllImport(DllName, EntryPoint = "libjpeg_destroy_decompress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_destroy_decompress(nint cinfo);

            /// <summary>
            /// The function pointer parameter lets native code call back into managed code without
            /// any delegate marshalling.
            /// </summary>
            [DllImport(DllName, EntryPoint = "libjpeg_set_source_fn", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_source_fn(
                nint cinfo,
                delegate* unmanaged[Stdcall]<void*, nuint, nuint*, void*, int> readCallback,
                void* pUserData);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_read_header(nint cinfo, int requireImage, out int result);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_get_image_info(nint cinfo, out LibJpegImageInfo info);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_get_component_info(
                nint cinfo,
                int componentIndex,
                out LibJpegComponentInfo info);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_get_quant_table(
                nint cinfo,
                int tableIndex,
                ushort* pQuantValues,
                nuint quantValuesLength,
                out int present);

            [DllImport(DllName, EntryPoint = "libjpeg_set_out_color_space", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_out_color_space(nint cinfo, int colorSpace);

            [DllImport(DllName, EntryPoint = "libjpeg_set_dct_method_decompress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_dct_method_decompress(nint cinfo, int dctMethod);

            [DllImport(DllName, EntryPoint = "libjpeg_set_do_fancy_upsampling", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_do_fancy_upsampling(nint cinfo, int doFancyUpsampling);

            [DllImport(DllName, EntryPoint = "libjpeg_set_do_block_smoothing", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_do_block_smoothing(nint cinfo, int doBlockSmoothing);

            [DllImport(DllName, EntryPoint = "libjpeg_start_decompress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_start_decompress(nint cinfo);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_get_output_info(nint cinfo, out LibJpegOutputInfo info);

            /// <summary>
            /// The out count is marshalled by the generated code; the buffer is a raw pointer the
            /// caller provides.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_read_scanlines(
                nint cinfo,
                void* pBuffer,
                nuint bufferLength,
                uint maxLines,
                out uint linesRead);

            [DllImport(DllName, EntryPoint = "libjpeg_finish_decompress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_finish_decompress(nint cinfo);

            [DllImport(DllName, EntryPoint = "libjpeg_abort_decompress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_abort_decompress(nint cinfo);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_create_compress(out nint ppCinfo);

            [DllImport(DllName, EntryPoint = "libjpeg_destroy_compress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_destroy_compress(nint cinfo);

            [DllImport(DllName, EntryPoint = "libjpeg_set_destination_fn", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_destination_fn(
                nint cinfo,
                delegate* unmanaged[Stdcall]<void*, nuint, void*, int> writeCallback,
                void* pUserData);

            [DllImport(DllName, EntryPoint = "libjpeg_set_image", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_image(
                nint cinfo,
                uint imageWidth,
                uint imageHeight,
                int inputComponents,
                int inColorSpace);

            [DllImport(DllName, EntryPoint = "libjpeg_set_colorspace", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_colorspace(nint cinfo, int colorSpace);

            [DllImport(DllName, EntryPoint = "libjpeg_set_quality", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_quality(
                nint cinfo,
                int quality,
                int forceBaseline);

            [DllImport(DllName, EntryPoint = "libjpeg_add_quant_table", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_add_quant_table(
                nint cinfo,
                int tableIndex,
                ushort* pBasicTable,
                nuint basicTableLength,
                int scaleFactor,
                int forceBaseline);

            [DllImport(DllName, EntryPoint = "libjpeg_set_component_sampling", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_component_sampling(
                nint cinfo,
                int componentIndex,
                int hSampFactor,
                int vSampFactor);

            [DllImport(DllName, EntryPoint = "libjpeg_set_component_quant_table", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_component_quant_table(
                nint cinfo,
                int componentIndex,
                int quantTableNo);

            [DllImport(DllName, EntryPoint = "libjpeg_set_write_JFIF_header", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_write_JFIF_header(
                nint cinfo,
                int writeJfifHeader);

            [DllImport(DllName, EntryPoint = "libjpeg_set_JFIF_version", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_JFIF_version(
                nint cinfo,
                byte majorVersion,
                byte minorVersion);

            [DllImport(DllName, EntryPoint = "libjpeg_set_density", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_density(
                nint cinfo,
                byte densityUnit,
                ushort xDensity,
                ushort yDensity);

            [DllImport(DllName, EntryPoint = "libjpeg_set_write_Adobe_marker", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_write_Adobe_marker(
                nint cinfo,
                int writeAdobeMarker);

            [DllImport(DllName, EntryPoint = "libjpeg_set_optimize_coding", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_optimize_coding(
                nint cinfo,
                int optimizeCoding);

            [DllImport(DllName, EntryPoint = "libjpeg_set_restart_interval", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_restart_interval(
                nint cinfo,
                uint restartInterval);

            [DllImport(DllName, EntryPoint = "libjpeg_set_restart_in_rows", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_restart_in_rows(
                nint cinfo,
                int restartInRows);

            [DllImport(DllName, EntryPoint = "libjpeg_set_dct_method_compress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_dct_method_compress(
                nint cinfo,
                int dctMethod);

            [DllImport(DllName, EntryPoint = "libjpeg_simple_progression", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_simple_progression(
                nint cinfo);

            [DllImport(DllName, EntryPoint = "libjpeg_start_compress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_start_compress(
                nint cinfo,
                int writeAllTables);

            /// <summary>
            /// Takes the payload as a raw pointer plus length, both prepared by WriteMarker.
            /// </summary>
            [DllImport(DllName, EntryPoint = "libjpeg_write_marker", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_write_marker(
                nint cinfo,
                int marker,
                void* pData,
                nuint length);

            /// <summary>
            /// Generated marshalling handles the out count of rows written.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_write_scanlines(
                nint cinfo,
                void* pBuffer,
                nuint bufferLength,
                uint numLines,
                out uint linesWritten);

            [DllImport(DllName, EntryPoint = "libjpeg_finish_compress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_finish_compress(nint cinfo);

            [DllImport(DllName, EntryPoint = "libjpeg_abort_compress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_abort_compress(nint cinfo);
        }

        [SuppressUnmanagedCodeSecurity]
        private static unsafe partial class Arm64
        {
            /// <summary>
            /// The Arm64 native build. The declarations below mirror the X64 class entry for entry,
            /// so an export added to one class needs the same entry in the other.
            /// </summary>
            private const string DllName = "PaintDotNet.Native.arm64.dll";

            /// <summary>
            /// Same LibraryImport pattern as the X64 class, aimed at the Arm64 DLL.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_get_version(out uint libVersion, out uint turboVersionNumber);

            [DllImport(DllName, EntryPoint = "libjpeg_get_last_error", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern nint libjpeg_get_last_error(nint cinfo);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_create_decompress(out nint ppCinfo);

            [DllImport(DllName, EntryPoint = "libjpeg_destroy_decompress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_destroy_decompress(nint cinfo);

            /// <summary>
            /// Same callback pointer signature as the X64 binding, so InternalReadCallback serves
            /// both architectures.
            /// </summary>
            [DllImport(DllName, EntryPoint = "libjpeg_set_source_fn", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_source_fn(
                nint cinfo,
                delegate* unmanaged[Stdcall]<void*, nuint, nuint*, void*, int> readCallback,
                void* pUserData);
            
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_read_header(nint cinfo, int requireImage, out int result);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_get_image_info(nint cinfo, out LibJpegImageInfo info);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_get_component_info(
                nint cinfo,
                int componentIndex,
                out LibJpegComponentInfo info);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_get_quant_table(
                nint cinfo,
                int tableIndex,
                ushort* pQuantValues,
                nuint quantValuesLength,
                out int present);

            [DllImport(DllName, EntryPoint = "libjpeg_set_out_color_space", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_out_color_space(nint cinfo, int colorSpace);

            [DllImport(DllName, EntryPoint = "libjpeg_set_dct_method_decompress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_dct_method_decompress(nint cinfo, int dctMethod);

            [DllImport(DllName, EntryPoint = "libjpeg_set_do_fancy_upsampling", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_do_fancy_upsampling(nint cinfo, int doFancyUpsampling);

            [DllImport(DllName, EntryPoint = "libjpeg_set_do_block_smoothing", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_do_block_smoothing(nint cinfo, int doBlockSmoothing);

            [DllImport(DllName, EntryPoint = "libjpeg_start_decompress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_start_decompress(nint cinfo);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_get_output_info(nint cinfo, out LibJpegOutputInfo info);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_read_scanlines(
                nint cinfo,
                void* pBuffer,
                nuint bufferLength,
                uint maxLines,
                out uint linesRead);

            [DllImport(DllName, EntryPoint = "libjpeg_finish_decompress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_finish_decompress(nint cinfo);

            [DllImport(DllName, EntryPoint = "libjpeg_abort_decompress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_abort_decompress(nint cinfo);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_create_compress(out nint ppCinfo);

            [DllImport(DllName, EntryPoint = "libjpeg_destroy_compress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_destroy_compress(nint cinfo);
            
            /// <summary>
            /// Same write callback pointer signature as the X64 binding.
            /// </summary>
            [DllImport(DllName, EntryPoint = "libjpeg_set_destination_fn", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_destination_fn(
                nint cinfo,
                delegate* unmanaged[Stdcall]<void*, nuint, void*, int> writeCallback,
                void* pUserData);

            [DllImport(DllName, EntryPoint = "libjpeg_set_image", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_image(
                nint cinfo,
                uint imageWidth,
                uint imageHeight,
                int inputComponents,
                int inColorSpace);

            [DllImport(DllName, EntryPoint = "libjpeg_set_colorspace", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_colorspace(nint cinfo, int colorSpace);

            [DllImport(DllName, EntryPoint = "libjpeg_set_quality", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_quality(
                nint cinfo,
                int quality,
                int forceBaseline);

            [DllImport(DllName, EntryPoint = "libjpeg_add_quant_table", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_add_quant_table(
                nint cinfo,
                int tableIndex,
                ushort* pBasicTable,
                nuint basicTableLength,
                int scaleFactor,
                int forceBaseline);

            [DllImport(DllName, EntryPoint = "libjpeg_set_component_sampling", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_component_sampling(
                nint cinfo,
                int componentIndex,
                int hSampFactor,
                int vSampFactor);

            [DllImport(DllName, EntryPoint = "libjpeg_set_component_quant_table", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_component_quant_table(
                nint cinfo,
                int componentIndex,
                int quantTableNo);

            [DllImport(DllName, EntryPoint = "libjpeg_set_write_JFIF_header", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_write_JFIF_header(
                nint cinfo,
                int writeJfifHeader);

            [DllImport(DllName, EntryPoint = "libjpeg_set_JFIF_version", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_JFIF_version(
                nint cinfo,
                byte majorVersion,
                byte minorVersion);

            [DllImport(DllName, EntryPoint = "libjpeg_set_density", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_density(
                nint cinfo,
                byte densityUnit,
                ushort xDensity,
                ushort yDensity);

            [DllImport(DllName, EntryPoint = "libjpeg_set_write_Adobe_marker", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_write_Adobe_marker(
                nint cinfo,
                int writeAdobeMarker);

            [DllImport(DllName, EntryPoint = "libjpeg_set_optimize_coding", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_optimize_coding(
                nint cinfo,
                int optimizeCoding);

            [DllImport(DllName, EntryPoint = "libjpeg_set_restart_interval", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_restart_interval(
                nint cinfo,
                uint restartInterval);

            [DllImport(DllName, EntryPoint = "libjpeg_set_restart_in_rows", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_restart_in_rows(
                nint cinfo,
                int restartInRows);

            [DllImport(DllName, EntryPoint = "libjpeg_set_dct_method_compress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_set_dct_method_compress(
                nint cinfo,
                int dctMethod);

            [DllImport(DllName, EntryPoint = "libjpeg_simple_progression", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_simple_progression(
                nint cinfo);

            [DllImport(DllName, EntryPoint = "libjpeg_start_compress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_start_compress(
                nint cinfo,
                int writeAllTables);

            /// <summary>
            /// Marker payload binding matching the X64 declaration.
            /// </summary>
            [DllImport(DllName, EntryPoint = "libjpeg_write_marker", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_write_marker(
                nint cinfo,
                int marker,
                void* pData,
                nuint length);

            /// <summary>
            /// Mirrors the X64 scanline write binding, out count included.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static partial int libjpeg_write_scanlines(
                nint cinfo,
                void* pBuffer,
                nuint bufferLength,
                uint numLines,
                out uint linesWritten);

            [DllImport(DllName, EntryPoint = "libjpeg_finish_compress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_finish_compress(nint cinfo);

            /// <summary>
            /// Final Arm64 binding; its signature must stay in step with the X64
            /// libjpeg_abort_compress.
            /// </summary>
            [DllImport(DllName, EntryPoint = "libjpeg_abort_compress", ExactSpelling = true)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            public static extern int libjpeg_abort_compress(nint cinfo);
        }
    }

    /// <summary>
    /// Native-callable read function. UnmanagedCallersOnly lets its address be taken as an
    /// unmanaged Stdcall pointer, and its parameters match the signature libjpeg_set_source_fn
    /// accepts. Such a method cannot be called from managed code, and an exception must not escape
    /// it, which is why everything is inside the try.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe int InternalReadCallback(
        void* pBuffer,
        nuint capacity,
        nuint* pBytesRead,
        void* pUserData)
    {
        // Any exception, from the handle lookup, the user delegate or the count check, is caught
        // below and turned into a failing return code.
        try
        {
            // pUserData carries a GCHandle pointer, and FromIntPtr recovers the handle whose
            // target is the managed delegate.
            var gcHandle = GCHandle.FromIntPtr((nint)pUserData);
            // The target is cast to LibJpegReadCallback. A target of any other type throws
            // InvalidCastException, which the catch turns into a failure.
            var callback = (LibJpegReadCallback)gcHandle.Target!;

            // The native buffer is wrapped with its capacity. The checked cast throws if capacity
            // exceeds nint.MaxValue.
            var buffer = new ExtentPtr<byte>((byte*)pBuffer, checked((nint)capacity));
            // The delegate fills the buffer and returns how many bytes it wrote.
            int bytesReadLocal = callback(buffer);

            // The returned count must lie between 0 and capacity. For example, with capacity 4096
            // a return of 5000 or −1 throws here, and pBytesRead is left unwritten.
            if (bytesReadLocal < 0 || (nuint)bytesReadLocal > capacity)
            {
                throw new InvalidOperationException(
                    $"The source callback returned {bytesReadLocal} bytes; expected 0 to {capacity}.");
            }

            *pBytesRead = (nuint)bytesReadLocal;
            // Only a valid count reaches this point. It has just been stored through pBytesRead,
            // and S_OK tells native code the read succeeded.
            return S.S_OK;
        }
        catch (Exception ex)
        {
            // The exception is recorded so the wrapper that made the native call can retrieve it
            // through its ExceptionTunnel after the call returns.
            ExceptionTunnel.SetException(ex);
            // Returns the failing HRESULT that NativeLibraryErrors derives from the exception;
            // native code sees only this value.
            return NativeLibraryErrors.GetCallbackFailureHResult(ex);
        }
    }

    /// <summary>
    /// Native-callable write function whose signature matches what libjpeg_set_destination_fn
    /// accepts. Like the read callback, it catches every exception so none can escape to native
    /// code.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe int InternalWriteCallback(
        void* pData,
        nuint length,
        void* pUserData)
    {
        // Handle lookup, cast and delegate call all sit inside the try, so a failure at any step
        // becomes a tunneled exception.
        try
        {
            // The user data is the same kind of GCHandle pointer used on the read side.
            var gcHandle = GCHandle.FromIntPtr((nint)pUserData);
            // A target that is not an Action over ExtentPtr fails the cast and is reported like
            // any other callback exception.
            var callback = (Action<ExtentPtr<byte>>)gcHandle.Target!;
            // Wraps the native output bytes. The checked cast throws if length exceeds
            // nint.MaxValue.
            var extentPtr = new ExtentPtr<byte>((byte*)pData, checked((nint)length));
            // The delegate receives a view of native memory. Nothing here keeps that memory valid
            // after the callback returns, so it must copy the bytes it needs before then.
            callback(extentPtr);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            // Records the exception for the wrapper's ExceptionTunnel, then returns a failing
            // HRESULT so native code stops the current operation.
            ExceptionTunnel.SetException(ex);
            return NativeLibraryErrors.GetCallbackFailureHResult(ex);
        }
    }
}
