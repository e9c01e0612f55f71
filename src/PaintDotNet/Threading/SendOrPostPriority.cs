namespace PaintDotNet.Threading
{
    /// <summary>
    /// The order in which <see cref="PdnSynchronizationContext"/> runs its posted callbacks: all
    /// waiting High ones first, then Normal, then Low; in posting order within each.
    /// </summary>
    public enum SendOrPostPriority
    {
        Low,
        Normal,
        High
    }
}
