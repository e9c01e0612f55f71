/*
 * Exposes window frame, caption, menu and icon sizes plus a remote-session flag as static
 * properties, each forwarding to UIHelpers.GetSystemMetric with no caching, so every read queries
 * the current value.
 */
using PaintDotNet.SystemLayer;

namespace PaintDotNet
{
    internal static class SystemMetrics
    {
        public static int CaptionHeight => UIHelpers.GetSystemMetric(NativeSystemMetric.CaptionHeight);
        public static int BorderWidth => UIHelpers.GetSystemMetric(NativeSystemMetric.BorderWidth);
        public static int BorderHeight => UIHelpers.GetSystemMetric(NativeSystemMetric.BorderHeight);
        public static int FixedFrameWidth => UIHelpers.GetSystemMetric(NativeSystemMetric.FixedFrameWidth);
        public static int FixedFrameHeight => UIHelpers.GetSystemMetric(NativeSystemMetric.FixedFrameHeight);
        /// <summary>
        /// The metric comes back as an integer; any nonzero value maps to true and zero to false.
        /// </summary>
        public static bool IsRemoteSession => (UIHelpers.GetSystemMetric(NativeSystemMetric.RemoteSession) != 0);
        public static int MenuHeight => UIHelpers.GetSystemMetric(NativeSystemMetric.MenuHeight);
        public static int SizeFrameWidth => UIHelpers.GetSystemMetric(NativeSystemMetric.SizeFrameWidth);
        public static int SizeFrameHeight => UIHelpers.GetSystemMetric(NativeSystemMetric.SizeFrameHeight);
        public static int SmallCaptionHeight => UIHelpers.GetSystemMetric(NativeSystemMetric.SmallCaptionHeight);
        public static int PaddedBorderExtent => UIHelpers.GetSystemMetric(NativeSystemMetric.PaddedBorderExtent);
        /// <summary>
        /// Width and height are read by separate calls, so a pair read together comes from two
        /// queries rather than one snapshot.
        /// </summary>
        public static int SmallIconWidth => UIHelpers.GetSystemMetric(NativeSystemMetric.SmallIconWidth);
        public static int SmallIconHeight => UIHelpers.GetSystemMetric(NativeSystemMetric.SmallIconHeight);
    }
}
