using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// Creates <see cref="ConcurrentDictionary{TKey, TValue}"/> instances whose lock count comes from a
/// <see cref="ConcurrencyLevel"/>.
/// </summary>
public static class ConcurrentDictionaryUtil
{
    // The same starting capacity that ConcurrentDictionary uses when none is given.
    private const int defaultCapacity = 31;

    public static ConcurrentDictionary<TKey, TValue> Create<TKey, TValue>(ConcurrencyLevel concurrencyLevel)
        where TKey : notnull
    {
        return Create<TKey, TValue>(null, concurrencyLevel);
    }

    public static ConcurrentDictionary<TKey, TValue> Create<TKey, TValue>(IEqualityComparer<TKey>? comparer, ConcurrencyLevel concurrencyLevel)
        where TKey : notnull
    {
        return new ConcurrentDictionary<TKey, TValue>(GetLockCount(concurrencyLevel), defaultCapacity, comparer);
    }

    /// <summary>
    /// The number of locks for a level: a positive value is used as is; Default, Low, Medium and
    /// High follow <see cref="ConcurrentLevelExtensions.GetValue"/>; the others scale with the
    /// processor count.
    /// </summary>
    public static int GetLockCount(ConcurrencyLevel concurrencyLevel)
    {
        int processorCount = Environment.ProcessorCount;
        if ((int)concurrencyLevel > 0)
        {
            return (int)concurrencyLevel;
        }

        switch (concurrencyLevel)
        {
            case ConcurrencyLevel.Default:
            case ConcurrencyLevel.Low:
            case ConcurrencyLevel.Medium:
            case ConcurrencyLevel.High:
                return concurrencyLevel.GetValue();

            case ConcurrencyLevel.Extreme:
                return Math.Max(16, processorCount * 2);

            case ConcurrencyLevel.Infinite:
                return Math.Max(32, processorCount * 4);

            // One writer per thread that can run on a processor at once; plug-in loading at start
            // runs one such thread per processor.
            case ConcurrencyLevel.NumCpuBoundThreads:
            case ConcurrencyLevel.Loadtime:
                return processorCount;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(concurrencyLevel, nameof(concurrencyLevel));
        }
    }
}
