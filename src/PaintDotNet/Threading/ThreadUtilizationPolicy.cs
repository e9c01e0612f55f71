namespace PaintDotNet.Threading
{
    /// <summary>
    /// Indicates the minimum and maximum number of threads to be used for a parallel loop work-item.
    /// </summary>
    internal enum ThreadUtilizationPolicy
    {
        /// <summary>
        /// Minimum: 2 or number of physical cores, whichever is higher.
        /// Maximum: all physical cores and, if any, their associated logical cores.
        /// </summary>
        MinPhysical_MaxAllCores,

        /// <summary>
        /// Minimum: number of physical cores.
        /// Maximum: all physical cores but no logical cores.
        /// </summary>
        PhysicalCoresOnly,

        /// <summary>
        /// Minimum: number of physical cores.
        /// Maximum: all physical cores and, if any, their associated logical cores.
        /// </summary>
        AlwaysAllCores,

        /// <summary>
        /// Minimum: 2 or number of physical cores, whichever is higher.
        /// Maximum: All applicable logical cores, except the very last core.
        /// If the total core count (when Hyper-Threading is present, the sum of logical cores) is either 2 or 4, the number of cores will never be smaller than 2 cores.
        /// </summary>
        MinAllButLastLogical_MaxAllCores,

        /// <summary>
        /// Minimum: 2 or number of physical cores, whichever is higher.
        /// Maximum: All physical cores + N - 1 logical cores, where N is the total number of logical cores. This will be all the
        /// logical cores, except the very last logical core. If the total core count (when Hyper-Threading is present, the sum
        /// of logical cores) is either 2 or 4, the number of cores will never be smaller than 2 cores.
        /// However, if there are 4 or more physical cores, the number of logical cores will never be smaller than 75% of the
        /// physical cores. In other words, if there are 4 or more physical cores, we will use at least 6 threads, no matter what.
        /// </summary>
        MinAllButLastPhysicalOrThreeFourthsLogical_MaxAllCores,

        /// <summary>
        /// Same as MinAllButLastPhysicalOrThreeFourthsLogical_MaxAllCores
        /// </summary>
        Default = MinAllButLastPhysicalOrThreeFourthsLogical_MaxAllCores
    }
}
