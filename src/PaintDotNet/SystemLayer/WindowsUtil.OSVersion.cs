using PaintDotNet.Runtime;

namespace PaintDotNet.SystemLayer
{
    /// <summary>
    /// The Windows release checks that the system layer asks here; each compares the running
    /// version with the release's build number, which OSInfo reads once for the process.
    /// </summary>
    internal static partial class WindowsUtil
    {
        /// <summary>Windows 10 version 1809 (build 17763) or later.</summary>
        public static bool IsWin10v1809OrLater => OSInfo.IsWin10v1809OrLater;

        /// <summary>Windows 10 version 2004, "20H1" (build 19041), or later.</summary>
        public static bool IsWin10v20H1OrLater => OSInfo.IsWin10v20H1OrLater;

        /// <summary>Windows 11 (build 22000) or later.</summary>
        public static bool IsWin11OrLater => OSInfo.IsWin11OrLater;

        /// <summary>Windows 11 version 22H2 (build 22621) or later.</summary>
        public static bool IsWin11v22H2OrLater => OSInfo.IsWin11v22H2OrLater;
    }
}
