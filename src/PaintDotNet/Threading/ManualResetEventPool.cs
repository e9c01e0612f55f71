using System.Collections.Concurrent;
using System.Threading;

namespace PaintDotNet.Threading;

/// <summary>
/// Keeps ManualResetEvents for reuse, so that short waits (such as a device context's flush) do not
/// create and destroy a kernel event each time. Rent gives an event in the asked state; Return takes
/// back one that nobody will signal any more.
/// </summary>
internal static class ManualResetEventPool
{
    private const int MaxPooledCount = 16;

    private static readonly ConcurrentBag<ManualResetEvent> pool = new();

    public static ManualResetEvent Rent(bool initialState)
    {
        if (pool.TryTake(out ManualResetEvent? manualResetEvent))
        {
            if (initialState)
            {
                manualResetEvent.Set();
            }
            else
            {
                manualResetEvent.Reset();
            }

            return manualResetEvent;
        }

        return new ManualResetEvent(initialState);
    }

    public static void Return(ManualResetEvent manualResetEvent)
    {
        if (pool.Count < MaxPooledCount)
        {
            pool.Add(manualResetEvent);
        }
        else
        {
            manualResetEvent.Dispose();
        }
    }
}
