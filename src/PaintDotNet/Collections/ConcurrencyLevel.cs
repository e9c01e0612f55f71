namespace PaintDotNet.Collections;

/// <summary>
/// How many threads are expected to write to a concurrent collection at once. The named levels
/// are zero or negative and are worked out from the processor count; a positive value (such as
/// <c>(ConcurrencyLevel)20</c>) is taken as that exact number.
/// </summary>
public enum ConcurrencyLevel
{
    Default = 0,
    Low = -1,
    Medium = -2,
    High = -3,
    Extreme = -4,
    Infinite = -5,
    NumCpuBoundThreads = -6,
    Loadtime = -7,

    SingleThreaded = 1,
    Custom10 = 10
}
