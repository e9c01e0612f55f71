/*
 * Builds the shared error helper that reads libpng's last error for a struct pointer and turns it
 * into a LibPngException.
 */
using PaintDotNet.Interop;
using System.IO.Compression;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Native.LibPng;

internal static partial class LibPngMethods
{
    private static readonly NativeLibraryErrors libraryErrors = new NativeLibraryErrors("libpng", NativeMethods.libpng_get_last_error, message => new LibPngException(message));
}
