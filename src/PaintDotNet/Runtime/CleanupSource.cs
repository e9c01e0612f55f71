using System.Threading;

namespace PaintDotNet.Runtime;

/// <summary>
/// Something that tidies up its own bookkeeping (dead weak entries and the like) when asked. A
/// source registered with <see cref="CleanupManager.AddCleanupSource"/> is cleaned after every
/// full collection; it can also ask for a cleanup itself with <see cref="RequestCleanup"/>. The
/// cleanup runs on the thread pool, never on the caller's thread, so a source may request it while
/// holding the lock its cleanup takes. Requests made while one is already pending are merged.
/// </summary>
internal abstract class CleanupSource
{
    private int isCleanupPending;

    protected CleanupSource()
    {
    }

    public void RequestCleanup()
    {
        if (Interlocked.Exchange(ref this.isCleanupPending, 1) == 0)
        {
            CleanupManager.QueueCleanup(this);
        }
    }

    /// <summary>
    /// Runs the cleanup. The pending flag is cleared first, so a request made during the cleanup
    /// queues another one.
    /// </summary>
    internal void PerformCleanup()
    {
        Volatile.Write(ref this.isCleanupPending, 0);
        OnPerformCleanup();
    }

    protected abstract void OnPerformCleanup();
}
