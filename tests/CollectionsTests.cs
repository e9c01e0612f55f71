/*
 * Checks the slim dictionary, the lock-count rule for concurrency levels, the insertion-ordered
 * dequeue dictionary, and renting an array from a sequence of unknown length. Each fact traces
 * known inputs through one collection and compares the counts, values and order it ends with.
 */
using System.Linq;
using PaintDotNet.Collections;
using Xunit;

namespace Editor.Tests;

public class CollectionsTests
{
    [Fact]
    public void DictionarySlimUpdatesInPlaceRemovesAndReusesSlots()
    {
        var dictionary = new DictionarySlim<int, int>();
        for (int i = 0; i < 100; ++i)
        {
            // The value comes back by reference, so += adds in place. Key k collects every i below
            // 100 with i % 37 == k.
            dictionary.GetOrAddValueRef(i % 37) += i; // grows past its first table, sums per key
        }

        Assert.Equal(37, dictionary.Count);
        Assert.True(dictionary.TryGetValue(3, out int sum3));
        // For key 3 those values are 3, 40 and 77; the next, 114, is past 99.
        Assert.Equal(3 + 40 + 77, sum3);

        Assert.True(dictionary.Remove(3));
        Assert.False(dictionary.Remove(3));
        Assert.False(dictionary.ContainsKey(3));
        Assert.Equal(36, dictionary.Count);

        // A removed slot is reused, and enumeration sees each live pair once.
        dictionary.GetOrAddValueRef(1000) = 5;
        Assert.Equal(37, dictionary.Count);
        Assert.Equal(
            Enumerable.Range(0, 37).Where(k => k != 3).Append(1000).OrderBy(k => k),
            dictionary.Select(p => p.Key).OrderBy(k => k));
        Assert.Equal(5, dictionary.First(p => p.Key == 1000).Value);

        dictionary.Clear();
        Assert.Equal(0, dictionary.Count);
        Assert.Empty(dictionary);
    }

    [Fact]
    public void ConcurrencyLevelTakesPositiveValuesAsCountsAndScalesNamedOnes()
    {
        int cpus = System.Environment.ProcessorCount;
        // A positive value is taken as the lock count unchanged.
        Assert.Equal(20, ConcurrentDictionaryUtil.GetLockCount((ConcurrencyLevel)20));
        Assert.Equal(1, ConcurrentDictionaryUtil.GetLockCount(ConcurrencyLevel.SingleThreaded));
        // With 8 CPUs this gives max(2, 2) = 2; with 16 it gives 4.
        Assert.Equal(System.Math.Max(2, cpus / 4), ConcurrentDictionaryUtil.GetLockCount(ConcurrencyLevel.Default));
        Assert.Equal(cpus, ConcurrentDictionaryUtil.GetLockCount(ConcurrencyLevel.NumCpuBoundThreads));
        // An undefined negative value is rejected rather than taken as a count.
        Assert.Throws<System.ComponentModel.InvalidEnumArgumentException>(() => ConcurrentDictionaryUtil.GetLockCount((ConcurrencyLevel)(-99)));
    }

    [Fact]
    public void ConcurrentDequeDictionaryKeepsFirstValueAndDropsOldestFirst()
    {
        var dictionary = new ConcurrentDequeDictionary<int, string>();
        Assert.Equal("a", dictionary.GetOrEnqueue(1, _ => "a"));
        Assert.Equal("a", dictionary.GetOrEnqueue(1, _ => "other")); // existing value, factory unused
        dictionary.GetOrEnqueue(2, _ => "b");

        // Entries leave in insertion order, so key 1, added first, goes first.
        Assert.True(dictionary.TryDequeue()); // drops key 1, the oldest
        Assert.Equal(1, dictionary.Count);
        // With key 1 gone, the factory runs again and its new value is stored.
        Assert.Equal("c", dictionary.GetOrEnqueue(1, _ => "c"));
        Assert.True(dictionary.TryDequeue()); // then key 2
        // Key 1 was enqueued after key 2, so the dequeue above removed key 2 and key 1 is still
        // present with "c".
        Assert.Equal("c", dictionary.GetOrEnqueue(1, _ => "d"));
        Assert.True(dictionary.TryDequeue());
        Assert.False(dictionary.TryDequeue());
    }

    [Fact]
    public void RentedArrayTakesASequenceOfUnknownLength()
    {
        // Neither a list nor a collection: the rented array grows as the items come.
        IEnumerable<int> items = Enumerable.Range(1, 37).Where(i => i % 2 == 1);
        using var rented = PaintDotNet.RentedArray.Create(items);
        Assert.Equal(19, rented.Length);
        Assert.Equal(items, rented.Span.ToArray());

        using var none = PaintDotNet.RentedArray.Create(Enumerable.Empty<int>().Where(i => i > 0));
        Assert.Equal(0, none.Length);
    }
}
