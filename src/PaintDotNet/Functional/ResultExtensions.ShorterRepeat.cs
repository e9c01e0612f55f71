/*
 * Prefetch queues evaluation of an unevaluated Result on the thread pool, so a later access may
 * find it already computed.
 */
using System.Threading;

namespace PaintDotNet.Functional;

internal static class ResultExtensions
{
    public static void Prefetch<T>(this Result<T> result)
    {
        if (!result.IsEvaluated)
        {
            ThreadPool.QueueUserWorkItem(ensureEvaluated, result);
        }
    }

    private static readonly WaitCallback ensureEvaluated = context => ((Result)context).EnsureEvaluated();
}
