namespace PaintDotNet.Runtime;

/// <summary>
/// Why a cache or pool is asked to give memory back, which tells it how much to let go of.
/// </summary>
public enum TrimMode
{
    /// <summary>
    /// Drop only what is kept for the short term (pooled buffers of recent operations).
    /// </summary>
    TrimTransients,

    /// <summary>
    /// The regular trim: drop what has not been used for a while.
    /// </summary>
    Normal,

    /// <summary>
    /// The system is low on memory: drop caches that can be rebuilt.
    /// </summary>
    Low,

    /// <summary>
    /// A full (generation 2) garbage collection has just run: sweep entries whose objects are gone.
    /// </summary>
    Gen2,

    /// <summary>
    /// Drop everything that can be dropped.
    /// </summary>
    Aggressive,
}
