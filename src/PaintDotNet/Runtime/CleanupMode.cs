namespace PaintDotNet.Runtime
{
    /// <summary>
    /// How much a cleanup does besides its sources' own work, from nothing more (Normal) to a
    /// full, compacting collection. The values are ordered by strength: a pending request keeps
    /// the strongest mode asked for (GCCollectCleanupSource.SetNextCleanupMode).
    /// </summary>
    internal enum CleanupMode
    {
        Normal = 0,

        /// <summary>A collection of every generation but the oldest.</summary>
        IncludeGC = 1,

        /// <summary>A full collection.</summary>
        IncludeFullGC = 2,

        /// <summary>A full collection that also compacts the large object heap.</summary>
        IncludeFullGCAndLohCompaction = 3,

        // Older names (callers use them for the strongest cleanup)
        CollectGarbageAggressively = IncludeFullGCAndLohCompaction,
        Aggressive = IncludeFullGCAndLohCompaction,
        OutOfMemory = IncludeFullGCAndLohCompaction
    }
}
