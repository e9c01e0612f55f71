/*
 * Opens a file stream whose handle is held by a pooled GCHandle and marked protect-from-close
 * through SetHandleInformation, so a plain CloseHandle on it fails while the stream is open. The
 * final path is captured at construction. Dispose lifts the protection, closes the stream,
 * optionally deletes that path, and releases the GCHandle last.
 */
using System.Runtime;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;

namespace PaintDotNet.IO;

using Windows = TerraFX.Interop.Windows.Windows;

/// <summary>
/// A <see cref="FileStream"/> subclass that pins the
/// <see cref="SafeFileHandle"/> to prevent the underlying
/// file handle from being closed. It can optionally
/// delete the underlying file upon dispose.
/// </summary>
internal sealed class PinnedFileStream
    : FileStream
{
    private GCHandle safeFileHandleGCHandle;
    private bool isProtectedFromClose;
    private readonly SafeFileHandle safeFileHandle;
    private readonly string resolvedFilePath;

    public PinnedFileStream(string path, FileStreamOptions options, bool deleteFileOnDispose)
        : base(path, options)
    {
        this.safeFileHandle = this.SafeFileHandle;
        // Resolved now, while the handle is open, so a later deletion targets this same file.
        resolvedFilePath = this.safeFileHandle.GetFinalPath();
        this.safeFileHandleGCHandle = (GCHandle)GCHandlePool.Shared.Rent(this.safeFileHandle, GCHandleType.Normal);
        // The result is remembered so that Dispose only clears protection it actually set.
        this.isProtectedFromClose = this.safeFileHandle.TrySetProtectFromClose(true);
        this.DeleteFileOnDispose = deleteFileOnDispose;
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (this.isProtectedFromClose)
            {
                this.isProtectedFromClose = false;
                // Protection is lifted before base.Dispose closes the handle, since a protected
                // handle cannot be closed.
                this.safeFileHandle.TrySetProtectFromClose(false);
            }

            base.Dispose(disposing);

            // Deletion follows the close. The flag is cleared first so a second Dispose does not
            // try again, and a failed delete is ignored.
            if (this.DeleteFileOnDispose)
            {
                this.DeleteFileOnDispose = false;
                TryDeleteFile(resolvedFilePath);
            }
        }
        finally
        {
            // Runs in finally so the pooled handle is returned even if closing or deleting throws.
            GCHandlePool.Shared.Return(ref this.safeFileHandleGCHandle, GCHandleType.Normal);
        }
    }

    public bool DeleteFileOnDispose { get; set; }

    public string ResolvedFilePath => resolvedFilePath;

    private static unsafe bool TryDeleteFile(string filePath)
    {
        fixed (char* pFilePath = filePath)
        {
            return Windows.DeleteFileW(pFilePath);
        }
    }
}
