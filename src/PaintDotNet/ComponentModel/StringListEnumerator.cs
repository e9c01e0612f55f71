using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// An <see cref="IStringEnumerator"/> over a fixed list of strings, which the metadata query
/// wrappers hand to native callers as an IEnumString. The strings are copied when it is made, so it
/// does not depend on the list it was given, which the caller may reuse or return to a pool.
/// </summary>
internal sealed class StringListEnumerator
    : RefTrackedObject,
      IStringEnumerator
{
    private readonly string[] items;
    private int index;

    public StringListEnumerator(IEnumerable<string> items)
        : this([.. items], 0)
    {
    }

    private StringListEnumerator(string[] items, int index)
    {
        this.items = items;
        this.index = index;
    }

    /// <summary>
    /// The clone shares the copied strings and starts at this enumerator's current position.
    /// </summary>
    public IStringEnumerator Clone()
    {
        VerifyNotDisposed();
        return new StringListEnumerator(this.items, this.index);
    }

    public void Reset()
    {
        VerifyNotDisposed();
        this.index = 0;
    }

    /// <summary>
    /// Moves past up to <paramref name="count"/> strings and returns how many were skipped, which is
    /// fewer than asked when the end comes first.
    /// </summary>
    public int Skip(int count)
    {
        VerifyNotDisposed();
        ArgumentOutOfRangeException.ThrowIfNegative(count);
        int skipped = Math.Min(count, this.items.Length - this.index);
        this.index += skipped;
        return skipped;
    }

    public bool TryGetNext([NotNullWhen(true)] out string value)
    {
        VerifyNotDisposed();
        if (this.index < this.items.Length)
        {
            value = this.items[this.index];
            ++this.index;
            return true;
        }

        value = null!;
        return false;
    }
}
