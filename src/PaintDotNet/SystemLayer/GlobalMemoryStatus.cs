namespace PaintDotNet.SystemLayer
{
    /// <summary>
    /// Immutable snapshot of one GlobalMemoryStatusEx call; values go stale as soon as it returns,
    /// so read MemoryUtil.GlobalStatus again for fresh numbers.
    /// </summary>
    internal readonly struct GlobalMemoryStatus
    {
        private readonly TerraFX.Interop.Windows.MEMORYSTATUSEX data;

        /// <summary>
        /// Copies the native struct by value, so later changes to the caller's MEMORYSTATUSEX don't
        /// show up here.
        /// </summary>
        public GlobalMemoryStatus(in TerraFX.Interop.Windows.MEMORYSTATUSEX data)
        {
            this.data = data;
        }

        // * This member is an approximate percentage of physical memory that is in use (0 indicates no memory use
        //   and 100 indicates full memory use).
        public int MemoryLoadPercent => (int)data.dwMemoryLoad;

        // * The size of physical memory, in bytes.
        public ulong TotalPhysicalBytes => data.ullTotalPhys;

        // * The amount of physical memory currently available, in bytes. This is the amount of physical memory that
        //   can be immediately reused without having to write its contents to disk first. It is the sum of the size
        //   of the standby, free, and zero lists.
        public ulong AvailablePhysicalBytes => data.ullAvailPhys;

        // * The current committed memory limit for the system or the current process, whichever is smaller, in bytes.
        public ulong TotalPageFileBytes => data.ullTotalPageFile;

        // * The maximum amount of memory the current process can commit, in bytes. This value is equal to or smaller
        //   than the system-wide available commit value.
        public ulong AvailablePageFileBytes => data.ullAvailPageFile;

        // * The size of the user-mode portion of the virtual address space of the calling process, in bytes.
        public ulong TotalVirtualBytes => data.ullTotalVirtual;

        // * The amount of unreserved and uncommitted memory currently in the user-mode portion of the virtual address
        //   space of the calling process, in bytes.
        public ulong AvailableVirtualBytes => data.ullAvailVirtual;
    }
}
