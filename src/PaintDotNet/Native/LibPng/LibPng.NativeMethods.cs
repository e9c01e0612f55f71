/*
 * Sends each libpng operation to the native export built for the running process architecture. The
 * X64 or Arm64 binding class is chosen, and any other architecture throws
 * PlatformNotSupportedException. The two nested classes declare the same source-generated
 * LibraryImport bindings and differ only in the DLL they name. Every binding uses the stdcall
 * convention and loads its DLL from the assembly's own directory. Nearly every export reports its
 * outcome as a 32-bit int, which the dispatcher reinterprets as an HRESULT; libpng_get_last_error
 * alone returns a pointer-sized value. Every later call takes the png struct pointer from
 * create_write_struct or create_read_struct, plus the info pointer from create_info_struct where
 * it needs one, and both are released through the matching destroy export.
 */
using PaintDotNet.Imaging;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Native.LibPng;

internal static partial class LibPngMethods
{
    private static partial class NativeMethods
    {
        /// <summary>
        /// Restricts the loader to the directory that holds this assembly, so each DLL named below
        /// must ship beside it; PATH and the current directory are not searched.
        /// </summary>
        const DllImportSearchPath dllImportSearchPath = System.Runtime.InteropServices.DllImportSearchPath.AssemblyDirectory;

        /// <summary>
        /// Fills four out values with the native library's version. GetVersion throws on a failed
        /// HRESULT before it reads them. Each arm casts its raw int to HRESULT so the switch
        /// expression has a single result type, and the throwing arm fits any type. Like every
        /// dispatcher here, it is marked for aggressive inlining so the small switch can be folded
        /// into its caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_get_version(
            out uint major,
            out uint minor,
            out uint release,
            out uint build)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_get_version(out major, out minor, out release, out build),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_get_version(out major, out minor, out release, out build),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Allocates a native write struct and returns its address through the out parameter. The
        /// HRESULT must be checked first, because the pointer is only asserted non-zero after
        /// success. This address becomes the first argument of every write-side call and must be
        /// freed only through libpng_destroy_write_struct.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_create_write_struct(out nint ppPngStruct)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_create_write_struct(out ppPngStruct),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_create_write_struct(out ppPngStruct),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Creates the info struct tied to an existing png struct, which must be created first; the
        /// same export serves both the read path and the write path. If it fails, the caller still
        /// owns the png struct and must destroy it with zero as the info pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_create_info_struct(nint pngStruct, out nint ppInfoStruct)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_create_info_struct(pngStruct, out ppInfoStruct),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_create_info_struct(pngStruct, out ppInfoStruct),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Frees a write struct together with its info struct. LibPngMethods passes zero for
        /// pngInfo when only the png struct exists. Neither pointer may be used after this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_destroy_write_struct(nint pngStruct, nint pngInfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_destroy_write_struct(pngStruct, pngInfo),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_destroy_write_struct(pngStruct, pngInfo),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Registers the function that receives encoded bytes. The pointer type fixes the
        /// callback's shape: a data pointer, a byte count as nuint and the opaque user pointer,
        /// returning an int status. A managed target must be an UnmanagedCallersOnly stdcall method
        /// with that shape, as InternalIOCallback is, and InternalIOCallback reads the user pointer
        /// back as a GCHandle. Whatever that handle refers to must therefore stay alive for as long
        /// as the struct can call back.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libpng_set_write_fn(nint pngStruct, delegate* unmanaged[Stdcall]<void*, nuint, void*, int> writeCallback, void* pUserData)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_write_fn(pngStruct, writeCallback, pUserData),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_write_fn(pngStruct, writeCallback, pUserData),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Unlike the other exports, this returns a pointer-sized value rather than an HRESULT, so
        /// no cast is applied. NativeLibraryErrors is given this method as its error getter and
        /// interprets the value for the struct that last failed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static nint libpng_get_last_error(nint pngStruct)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => X64  .libpng_get_last_error(pngStruct),
                Architecture.Arm64 => Arm64.libpng_get_last_error(pngStruct),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Stores the image header fields in the info struct: the dimensions as unsigned values,
        /// then the bit depth and the color, interlace, compression and filter types as raw ints.
        /// SetIHDR rejects non-positive sizes before it casts, so width and height arrive here as
        /// at least 1. The enum values the caller casts must match the numbers the native side
        /// expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_IHDR(
            nint pngStruct,
            nint pngInfo,
            uint width,
            uint height,
            int bitDepth,
            int colorType,
            int interlaceType,
            int compressionType,
            int filterType)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_IHDR(pngStruct, pngInfo, width, height, bitDepth, colorType, interlaceType, compressionType, filterType),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_IHDR(pngStruct, pngInfo, width, height, bitDepth, colorType, interlaceType, compressionType, filterType),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Attaches an embedded ICC profile. pProfileName is a C string and must be
        /// null-terminated; SetICCP checks this along with the PNG rule of 1 to 79 name bytes.
        /// pProfileData and profileDataLen describe the raw profile, and because the length is an
        /// int a profile must fit within int.MaxValue bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libpng_set_iCCP(nint pngStruct, nint pngInfo, sbyte* pProfileName, int compressionType, void* pProfileData, int profileDataLen)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_iCCP(pngStruct, pngInfo, pProfileName, compressionType, pProfileData, profileDataLen),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_iCCP(pngStruct, pngInfo, pProfileName, compressionType, pProfileData, profileDataLen),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Takes a typed ColorRgb24 pointer while both imports take void*, so the pointer converts
        /// implicitly at the call. numPalette counts entries, not bytes, because SetPLTE passes the
        /// span length.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libpng_set_PLTE(
            nint pngStruct,
            nint pngInfo,
            ColorRgb24* pColors,
            int numPalette)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_PLTE(pngStruct, pngInfo, pColors, numPalette),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_PLTE(pngStruct, pngInfo, pColors, numPalette),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Supplies alpha bytes for palette entries in order. numTrans is an entry count, and
        /// SetTRNS passes the span length only after rejecting zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libpng_set_tRNS_palette(
            nint pngStruct,
            nint pngInfo,
            byte* pTransAlpha,
            int numTrans)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_tRNS_palette(pngStruct, pngInfo, pTransAlpha, numTrans),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_tRNS_palette(pngStruct, pngInfo, pTransAlpha, numTrans),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Marks one gray level as fully transparent in grayscale images. The parameter is a ushort
        /// so that 16-bit gray values also fit; SetTRNS passes ColorGray8.Intensity, which converts
        /// implicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libpng_set_tRNS_gray(
            nint pngStruct,
            nint pngInfo,
            ushort gray)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_tRNS_gray(pngStruct, pngInfo, gray),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_tRNS_gray(pngStruct, pngInfo, gray),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Marks one RGB color as fully transparent in truecolor images. Each channel is a 16-bit
        /// value taken from ColorRgb48.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_tRNS_rgb(
            nint pngStruct,
            nint pngInfo,
            ushort red,
            ushort green,
            ushort blue)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_tRNS_rgb(pngStruct, pngInfo, red, green, blue),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_tRNS_rgb(pngStruct, pngInfo, red, green, blue),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Writes the pixel density for each axis: resX and resY are pixels per unit, and unitType
        /// selects the unit. In PNG a unit value of 1 means meters, so 96 DPI is sent as 96 /
        /// 0.0254 ≈ 3780.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_pHYs(
            nint pngStruct,
            nint pngInfo,
            uint resX,
            uint resY,
            int unitType)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_pHYs(pngStruct, pngInfo, resX, resY, unitType),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_pHYs(pngStruct, pngInfo, resX, resY, unitType),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Sets the zlib compression level for the image data. zlib levels run from 0 (no
        /// compression) to 9 (smallest output), and SetCompressionLevel forwards its int here
        /// without a range check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_compression_level(
            nint pngStruct,
            int level)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_compression_level(pngStruct, level),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_compression_level(pngStruct, level),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Chooses the row filters the encoder may use. method is the PNG filter method, and
        /// filters is the LibPngFilter value cast to int, which libpng treats as a bit set, so
        /// several filters can be allowed at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_filter(nint pngStruct, int method, int filters)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_filter(pngStruct, method, filters),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_filter(pngStruct, method, filters),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Tells libpng that the caller's pixels use blue-green-red order, which PNG itself never
        /// stores. It takes only the png struct, so it changes the transformation and not the
        /// stored header. SetBgr accepts either context type, so the same export serves reading and
        /// writing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_bgr(nint pngStruct)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_bgr(pngStruct),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_bgr(pngStruct),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Requests byte swapping of 16-bit samples. PNG stores multi-byte samples big-endian,
        /// while the processes this targets hold them low byte first. Like set_bgr, it applies in
        /// both directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_swap(nint pngStruct)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_swap(pngStruct),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_swap(pngStruct),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Emits the signature and the header chunks gathered in the info struct through the
        /// registered write callback. It must therefore follow set_write_fn and every set_* call
        /// whose chunk has to appear before the image data.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_write_info(nint pngStruct, nint pngInfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_write_info(pngStruct, pngInfo),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_write_info(pngStruct, pngInfo),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Encodes one row from pRow, with the row's byte length passed alongside the pointer. For
        /// 8-bit RGBA, a 100-pixel row is 100 × 4 = 400 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libpng_write_row(
            nint pngStruct,
            nint pngInfo,
            void* pRow,
            nuint rowLength)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_write_row(pngStruct, pngInfo, pRow, rowLength),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_write_row(pngStruct, pngInfo, pRow, rowLength),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Finishes the stream after the last row by writing the remaining compressed data and the
        /// closing chunks through the callback. No row may be written after this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_write_end(nint pngStruct, nint pngInfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_write_end(pngStruct, pngInfo),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_write_end(pngStruct, pngInfo),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Selects the zlib deflate strategy. SetCompressionStrategy casts
        /// System.IO.Compression.ZLibCompressionStrategy to int, so that enum's numeric values are
        /// what reach zlib.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_compression_strategy(
            nint pngStruct,
            int strategy)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_compression_strategy(pngStruct, strategy),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_compression_strategy(pngStruct, strategy),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Read-side counterpart of create_write_struct. The pointer it returns must be freed with
        /// destroy_read_struct, never with the write variant.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_create_read_struct(out nint ppPngStruct)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_create_read_struct(out ppPngStruct),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_create_read_struct(out ppPngStruct),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Frees a read struct and its info struct. CreateReadContext passes zero for pngInfo when
        /// the info struct could not be created.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_destroy_read_struct(nint pngStruct, nint pngInfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_destroy_read_struct(pngStruct, pngInfo),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_destroy_read_struct(pngStruct, pngInfo),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Registers the source of encoded bytes with the same callback shape as set_write_fn,
        /// except that the callback fills length bytes at the data pointer instead of consuming
        /// them. InternalIOCallback returns S_OK (0) on success and a failure HRESULT otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libpng_set_read_fn(nint pngStruct, delegate* unmanaged[Stdcall]<void*, nuint, void*, int> readCallback, void* pUserData)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_read_fn(pngStruct, readCallback, pUserData),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_read_fn(pngStruct, readCallback, pUserData),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Sets how CRC mismatches are handled, with separate settings for critical chunks and
        /// ancillary chunks; both values come from LibPngCrcAction cast to int.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_crc_action(nint pngStruct, int criticalAction, int ancillaryAction)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_crc_action(pngStruct, criticalAction, ancillaryAction),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_crc_action(pngStruct, criticalAction, ancillaryAction),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Takes an int flag: SetBenignErrors sends 1 for true and 0 for false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_benign_errors(nint pngStruct, int allowed)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_benign_errors(pngStruct, allowed),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_benign_errors(pngStruct, allowed),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Sets the largest width and height a read will accept, as unsigned values. SetUserLimits
        /// converts from int with checked casts, so a negative limit throws OverflowException
        /// before it reaches this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_user_limits(nint pngStruct, uint widthMax, uint heightMax)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_user_limits(pngStruct, widthMax, heightMax),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_user_limits(pngStruct, widthMax, heightMax),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Sets the handling for chunks the decoder does not recognise, passed as a
        /// LibPngHandleChunk value cast to int.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_keep_unknown_chunks(nint pngStruct, int keep)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_keep_unknown_chunks(pngStruct, keep),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_keep_unknown_chunks(pngStruct, keep),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Reads the signature and the chunks before the image data, pulling bytes through the read
        /// callback, so set_read_fn must be called first. Afterwards the header values live in the
        /// info struct.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_read_info(nint pngStruct, nint pngInfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_read_info(pngStruct, pngInfo),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_read_info(pngStruct, pngInfo),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Reports the byte length of one row as an nuint; for example, a 10-pixel row of 8-bit RGB
        /// is 30 bytes. GetRowBytes accepts either context type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_get_rowbytes(nint pngStruct, nint pngInfo, out nuint rowBytes)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_get_rowbytes(pngStruct, pngInfo, out rowBytes),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_get_rowbytes(pngStruct, pngInfo, out rowBytes),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Requests that tRNS transparency be expanded into a full alpha channel while reading.
        /// Like every read transform, it takes effect only once read_update_info runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_tRNS_to_alpha(nint pngStruct)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_tRNS_to_alpha(pngStruct),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_tRNS_to_alpha(pngStruct),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Requests that grayscale samples be expanded into three equal channels, so a gray value
        /// of 128 is read as 128, 128, 128.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_gray_to_rgb(nint pngStruct)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_gray_to_rgb(pngStruct),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_gray_to_rgb(pngStruct),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Turns on interlace handling and returns the pass count through the out parameter: 7 for
        /// an Adam7-interlaced image and 1 otherwise. The caller must go over every row that many
        /// times.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_set_interlace_handling(nint pngStruct, out int passes)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_set_interlace_handling(pngStruct, out passes),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_set_interlace_handling(pngStruct, out passes),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Applies the requested transformations to the info struct, so that later row-size queries
        /// and row reads use the transformed layout. Every transform request must come before this
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT libpng_read_update_info(nint pngStruct, nint pngInfo)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_read_update_info(pngStruct, pngInfo),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_read_update_info(pngStruct, pngInfo),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        /// <summary>
        /// Decodes the next row into pRow and, optionally, into a display row. The caller passes a
        /// zero length for the display buffer when it does not want one, and each length travels
        /// with its pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe HRESULT libpng_read_row(nint pngStruct, nint pngInfo, void* pRow, nuint rowLength, void* pDisplayRow, nuint displayRowLength)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64   => (HRESULT)X64  .libpng_read_row(pngStruct, pngInfo, pRow, rowLength, pDisplayRow, displayRowLength),
                Architecture.Arm64 => (HRESULT)Arm64.libpng_read_row(pngStruct, pngInfo, pRow, rowLength, pDisplayRow, displayRowLength),
                _ => throw new PlatformNotSupportedException(),
            };
        }

        [SuppressUnmanagedCodeSecurity]
        private static partial class X64
        {
            /// <summary>
            /// Binary that every X64 import loads; it is found only beside the assembly, as
            /// dllImportSearchPath requires.
            /// </summary>
            private const string DllName = "PaintDotNet.Native.x64.dll";
            /// <summary>
            /// Source-generated binding: the out parameters are blittable, so the generated stub
            /// passes the addresses of pinned locals. SetLastError=false means the OS last-error
            /// value is not captured, and failures are visible only through the return value and
            /// libpng_get_last_error.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_get_version(
                out uint major,
                out uint minor,
                out uint release,
                out uint build);

            /// <summary>
            /// Returns a raw int, which the dispatcher reinterprets as an HRESULT; a negative value
            /// means failure.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_create_write_struct(out nint ppPngStruct);
            
            /// <summary>
            /// x64 has a single native calling convention, so the Stdcall marker used throughout
            /// this class does not change how arguments are passed.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_create_info_struct(nint pngStruct, out nint ppInfoStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_destroy_write_struct(nint pngStruct, nint pngInfo);

            /// <summary>
            /// The function pointer is passed as a bare address and the stub does not marshal it,
            /// so its target must already be an unmanaged-callable stdcall method.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_write_fn(nint pngStruct, delegate* unmanaged[Stdcall]<void*, nuint, void*, int> writeCallback, void* pUserData);

            /// <summary>
            /// Declared with an nint return, unlike the int returns of the bindings around it.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial nint libpng_get_last_error(nint pngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_IHDR(
                nint pngStruct,
                nint pngInfo,
                uint width,
                uint height,
                int bitDepth,
                int colorType,
                int interlaceType,
                int compressionType,
                int filterType);

            /// <summary>
            /// The profile name crosses as sbyte*, matching C's char; SetICCP reinterprets its byte
            /// pointer to fit.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_iCCP(nint pngStruct, nint pngInfo, sbyte* pProfileName, int compressionType, void* pProfileData, int profileDataLen);

            /// <summary>
            /// Typed as void*, so the dispatcher's ColorRgb24* converts to it implicitly and the
            /// stub passes the address through unchanged.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_PLTE(
                nint pngStruct,
                nint pngInfo,
                void* pRgbColors,
                int numPalette);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_tRNS_palette(
                nint pngStruct,
                nint pngInfo,
                byte* pTransAlpha,
                int numTrans);

            /// <summary>
            /// The gray value crosses as an unsigned 16-bit integer, so 16-bit grayscale keys fit
            /// without truncation.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_tRNS_gray(
                nint pngStruct,
                nint pngInfo,
                ushort gray);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_tRNS_rgb(
                nint pngStruct,
                nint pngInfo,
                ushort red,
                ushort green,
                ushort blue);

            /// <summary>
            /// Resolution values are unsigned 32-bit integers; the unit is a plain int.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_pHYs(
                nint pngStruct,
                nint pngInfo,
                uint resX,
                uint resY,
                int unitType);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_compression_level(
                nint pngStruct,
                int level);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_filter(nint pngStruct, int method, int filters);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_bgr(nint pngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_swap(nint pngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_write_info(nint pngStruct, nint pngInfo);

            /// <summary>
            /// rowLength is nuint, which is pointer-sized on both architectures.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_write_row(
                nint pngStruct,
                nint pngInfo,
                void* pRow,
                nuint rowLength);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_write_end(nint pngStruct, nint pngInfo);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_compression_strategy(nint pngStruct, int strategy);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_create_read_struct(out nint ppPngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_destroy_read_struct(nint pngStruct, nint pngInfo);

            /// <summary>
            /// Same function-pointer shape as the write registration, so a single managed callback
            /// method can serve both directions.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_read_fn(nint pngStruct, delegate* unmanaged[Stdcall]<void*, nuint, void*, int> readCallback, void* pUserData);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_crc_action(nint pngStruct, int criticalAction, int ancillaryAction);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_benign_errors(nint pngStruct, int allowed);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_user_limits(nint pngStruct, uint widthMax, uint heightMax);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_keep_unknown_chunks(nint pngStruct, int keep);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_read_info(nint pngStruct, nint pngInfo);

            /// <summary>
            /// The nuint out value is written directly into the caller's variable through a pinned
            /// address.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_get_rowbytes(nint pngStruct, nint pngInfo, out nuint rowBytes);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_tRNS_to_alpha(nint pngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_gray_to_rgb(nint pngStruct);

            /// <summary>
            /// The pass count comes back as an int through a pinned local.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_interlace_handling(nint pngStruct, out int passes);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_read_update_info(nint pngStruct, nint pngInfo);

            /// <summary>
            /// Carries six arguments: the main row and the display row each travel as a
            /// pointer-and-length pair.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_read_row(nint pngStruct, nint pngInfo, void* pRow, nuint rowLength, void* pDisplayRow, nuint displayRowLength);
        }

        [SuppressUnmanagedCodeSecurity]
        private static partial class Arm64
        {
            /// <summary>
            /// The same exports as X64, under the Arm64 binary name. The dispatchers pass identical
            /// arguments to both classes, so any signature change in one class must be repeated in
            /// the other.
            /// </summary>
            private const string DllName = "PaintDotNet.Native.arm64.dll";
            /// <summary>
            /// Arm64 also has one native calling convention, so the stdcall marker on these
            /// bindings has no effect on argument passing.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_get_version(
                out uint major,
                out uint minor,
                out uint release,
                out uint build);

            /// <summary>
            /// The out pointer is pointer-sized, 64 bits here as on x64.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_create_write_struct(out nint ppPngStruct);
            
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_create_info_struct(nint pngStruct, out nint ppInfoStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_destroy_write_struct(nint pngStruct, nint pngInfo);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_write_fn(nint pngStruct, delegate* unmanaged[Stdcall]<void*, nuint, void*, int> writeCallback, void* pUserData);

            /// <summary>
            /// Must stay nint to match the X64 declaration, because both arms of the dispatcher's
            /// switch need one result type.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial nint libpng_get_last_error(nint pngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_IHDR(
                nint pngStruct,
                nint pngInfo,
                uint width,
                uint height,
                int bitDepth,
                int colorType,
                int interlaceType,
                int compressionType,
                int filterType);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_iCCP(nint pngStruct, nint pngInfo, sbyte* pProfileName, int compressionType, void* pProfileData, int profileDataLen);

            /// <summary>
            /// Also declared as void*, so both arms of the dispatcher rely on the same implicit
            /// ColorRgb24* conversion.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_PLTE(
                nint pngStruct,
                nint pngInfo,
                void* pRgbColors,
                int numPalette);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_tRNS_palette(
                nint pngStruct,
                nint pngInfo,
                byte* pTransAlpha,
                int numTrans);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_tRNS_gray(
                nint pngStruct,
                nint pngInfo,
                ushort gray);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_tRNS_rgb(
                nint pngStruct,
                nint pngInfo,
                ushort red,
                ushort green,
                ushort blue);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_pHYs(
                nint pngStruct,
                nint pngInfo,
                uint resX,
                uint resY,
                int unitType);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_compression_level(
                nint pngStruct,
                int level);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_filter(nint pngStruct, int method, int filters);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_bgr(nint pngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_swap(nint pngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_write_info(nint pngStruct, nint pngInfo);

            /// <summary>
            /// rowLength is 64 bits wide here as well, since nuint follows the pointer size.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_write_row(
                nint pngStruct,
                nint pngInfo,
                void* pRow,
                nuint rowLength);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_write_end(nint pngStruct, nint pngInfo);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_compression_strategy(nint pngStruct, int strategy);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_create_read_struct(out nint ppPngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_destroy_read_struct(nint pngStruct, nint pngInfo);

            /// <summary>
            /// The registered pointer must refer to a method that follows the Arm64 native
            /// convention, which UnmanagedCallersOnly with stdcall produces.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_set_read_fn(nint pngStruct, delegate* unmanaged[Stdcall]<void*, nuint, void*, int> readCallback, void* pUserData);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_crc_action(nint pngStruct, int criticalAction, int ancillaryAction);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_benign_errors(nint pngStruct, int allowed);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_user_limits(nint pngStruct, uint widthMax, uint heightMax);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_keep_unknown_chunks(nint pngStruct, int keep);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_read_info(nint pngStruct, nint pngInfo);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_get_rowbytes(nint pngStruct, nint pngInfo, out nuint rowBytes);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_tRNS_to_alpha(nint pngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_gray_to_rgb(nint pngStruct);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_set_interlace_handling(nint pngStruct, out int passes);

            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static partial int libpng_read_update_info(nint pngStruct, nint pngInfo);

            /// <summary>
            /// A new native export needs three pieces: a declaration here, one in X64 and a
            /// dispatcher above.
            /// </summary>
            [LibraryImport(DllName, SetLastError = false)]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            [UnmanagedCallConv(CallConvs = [typeof(CallConvStdcall)])]
            public static unsafe partial int libpng_read_row(nint pngStruct, nint pngInfo, void* pRow, nuint rowLength, void* pDisplayRow, nuint displayRowLength);
        }
    }
}
