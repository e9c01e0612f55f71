using System;
using System.Threading;

namespace PaintDotNet.Runtime;

/// <summary>
/// Runs an operation again when it fails for a reason that may pass: a large allocation that failed
/// before the collector freed memory, or a resource that another process holds for a moment (the
/// clipboard).
/// </summary>
internal static class RetryManager
{
    /// <summary>
    /// Runs <paramref name="operation"/>; when it runs out of memory, collects garbage once and runs
    /// it again. A second <see cref="OutOfMemoryException"/> reaches the caller.
    /// </summary>
    public static T RunMemorySensitiveOperation<T>(Func<T> operation)
    {
        try
        {
            return operation();
        }
        catch (OutOfMemoryException)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            return operation();
        }
    }

    /// <summary>
    /// Runs <paramref name="operation"/> up to <paramref name="maxAttempts"/> times, waiting
    /// <paramref name="delayMs"/> between attempts. Critical exceptions and the last attempt's exception
    /// reach the caller.
    /// </summary>
    public static T RetryUnlessCritical<T>(Func<T> operation, int maxAttempts, int delayMs)
    {
        for (int attempt = 1; ; ++attempt)
        {
            try
            {
                return operation();
            }
            catch (Exception ex) when (attempt < maxAttempts && !ex.IsCriticalException())
            {
                Thread.Sleep(delayMs);
            }
        }
    }
}
