using System;
using System.Collections.Generic;
using System.Threading;

namespace PaintDotNet.Runtime;

/// <summary>
/// Keeps a weak list of the <see cref="ITrimmable"/> objects of the process and asks each of them to
/// trim: after every full (generation 2) collection with <see cref="TrimMode.Gen2"/>, and on request
/// (<see cref="Trim"/>) with the mode the caller names. Registration does not keep an object alive;
/// objects that have been collected drop out of the list. It also holds the registered
/// <see cref="CleanupSource"/>s (strongly, until removed) and has them clean after every full
/// collection.
/// </summary>
internal static class CleanupManager
{
    private static readonly object sync = new();
    private static readonly List<System.WeakReference<ITrimmable>> trimmables = new();
    private static readonly List<CleanupSource> cleanupSources = new();
    private static readonly GCCollectCleanupSource gcCollectCleanupSource = new();
    private static readonly object pendingSync = new();
    private static int pendingCleanupCount;

    static CleanupManager()
    {
        AddCleanupSource(gcCollectCleanupSource);
        Gen2GCCallback.Register(static () =>
        {
            ThreadPool.UnsafeQueueUserWorkItem(static _ => Trim(TrimMode.Gen2), null);
            RequestCleanupOfAllSources();
            return true;
        });
    }

    public static void RegisterTrimmableObject(ITrimmable trimmable)
    {
        ArgumentNullException.ThrowIfNull(trimmable);
        lock (sync)
        {
            trimmables.Add(new System.WeakReference<ITrimmable>(trimmable));
        }
    }

    public static void AddCleanupSource(CleanupSource cleanupSource)
    {
        ArgumentNullException.ThrowIfNull(cleanupSource);
        lock (sync)
        {
            cleanupSources.Add(cleanupSource);
        }
    }

    public static void RemoveCleanupSource(CleanupSource cleanupSource)
    {
        ArgumentNullException.ThrowIfNull(cleanupSource);
        lock (sync)
        {
            cleanupSources.Remove(cleanupSource);
        }
    }

    private static void RequestCleanupOfAllSources()
    {
        CleanupSource[] sources;
        lock (sync)
        {
            sources = cleanupSources.ToArray();
        }

        foreach (CleanupSource source in sources)
        {
            source.RequestCleanup();
        }
    }

    /// <summary>
    /// Has every registered source clean up, with a garbage collection of the given strength (a
    /// stronger request still pending is kept). Use <see cref="WaitForPendingCleanup"/> to wait
    /// for it.
    /// </summary>
    public static void RequestCleanup(CleanupMode cleanupMode)
    {
        gcCollectCleanupSource.SetNextCleanupMode(cleanupMode);
        RequestCleanupOfAllSources();
    }

    /// <summary>
    /// Blocks until every cleanup queued so far (and any queued while waiting) has run.
    /// </summary>
    public static void WaitForPendingCleanup()
    {
        lock (pendingSync)
        {
            while (Volatile.Read(ref pendingCleanupCount) != 0)
            {
                Monitor.Wait(pendingSync);
            }
        }
    }

    internal static void QueueCleanup(CleanupSource cleanupSource)
    {
        Interlocked.Increment(ref pendingCleanupCount);
        ThreadPool.UnsafeQueueUserWorkItem(static source =>
        {
            try
            {
                source.PerformCleanup();
            }
            finally
            {
                if (Interlocked.Decrement(ref pendingCleanupCount) == 0)
                {
                    lock (pendingSync)
                    {
                        Monitor.PulseAll(pendingSync);
                    }
                }
            }
        }, cleanupSource, preferLocal: false);
    }

    /// <summary>
    /// Asks every registered object that is still alive to trim. An object that throws does not
    /// keep the others from trimming; the first exception is thrown at the end.
    /// </summary>
    public static void Trim(TrimMode trimMode)
    {
        List<ITrimmable> alive = new();
        lock (sync)
        {
            trimmables.RemoveAll(weak =>
            {
                if (weak.TryGetTarget(out ITrimmable? target))
                {
                    alive.Add(target);
                    return false;
                }

                return true;
            });
        }

        Exception? first = null;
        foreach (ITrimmable trimmable in alive)
        {
            try
            {
                trimmable.Trim(trimMode);
            }
            catch (Exception ex)
            {
                first ??= ex;
            }
        }

        if (first is not null)
        {
            throw new AggregateException(first);
        }
    }
}
