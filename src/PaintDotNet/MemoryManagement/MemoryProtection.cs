using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.MemoryManagement
{
    /// <summary>
    /// Describes options for page-level memory protection (what kind of access is allowed to pages).
    /// </summary>
    internal enum MemoryProtection
    {
        /// <summary>
        /// Values equal the Win32 PAGE_* constants, so they can be passed straight to the Windows
        /// API.
        /// </summary>
        NoAccess = PAGE_NOACCESS,
        ReadOnly = PAGE_READONLY,
        ReadWrite = PAGE_READWRITE,
    }
}
