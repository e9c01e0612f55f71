namespace PaintDotNet.Imaging
{
    /// <summary>
    /// How a new bitmap's memory is prepared. The default zero-fills it; Uninitialized skips the
    /// fill (see BitmapAllocationOptionsExtensions.IsZeroFill) and Fast also packs the rows tightly
    /// instead of using the optimal stride. The callers name the default in several words (and
    /// the hints of where the memory comes from, which one kind of memory serves), so each word
    /// stands here as an alias.
    /// </summary>
    [Flags]
    public enum BitmapAllocationOptions
    {
        /// <summary>Zero-filled memory at the optimal stride.</summary>
        Default = 0,
        None = Default,
        ZeroFill = Default,
        ZeroInit = Default,
        ZeroInitialize = Default,
        FillWithZeroes = Default,
        Clear = Default,
        ClearMemory = Default,
        ClearAllocatedMemory = Default,
        Cpu = Default,
        UnmanagedMemory = Default,
        Unspecialized = Default,
        Untracked = Default,
        Temporary = Default,
        Pooled = Default,

        /// <summary>The memory is not zero-filled.</summary>
        Uninitialized = 1,
        DirtyMemory = Uninitialized,

        /// <summary>The rows are packed tightly (stride = width * pixel size).</summary>
        Fast = 2,
    }
}
