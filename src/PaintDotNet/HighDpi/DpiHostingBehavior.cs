using TerraFX.Interop.Windows;

namespace PaintDotNet.HighDpi
{
    /// <summary>
    /// Wrapper for a DPI_HOSTING_BEHAVIOR (windef.h): whether a thread's windows may host child
    /// windows of a different DPI awareness. Both conversions are implicit, so the wrapper passes
    /// straight into SetThreadDpiHostingBehavior and takes its result (the earlier behavior).
    /// </summary>
    internal readonly struct DpiHostingBehavior
    {
        private readonly DPI_HOSTING_BEHAVIOR value;

        private DpiHostingBehavior(DPI_HOSTING_BEHAVIOR value)
        {
            this.value = value;
        }

        public static implicit operator DpiHostingBehavior(DPI_HOSTING_BEHAVIOR behavior) => new(behavior);
        public static implicit operator DPI_HOSTING_BEHAVIOR(DpiHostingBehavior behavior) => behavior.value;
    }
}
