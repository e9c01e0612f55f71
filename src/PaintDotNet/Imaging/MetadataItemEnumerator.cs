/*
 * Walks a metadata reader's items by position. It takes its own reference to the reader through
 * CreateRef and frees it on dispose. Each operation that reads or moves the position runs under
 * the Sync lock.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

internal sealed class MetadataItemEnumerator
    : RefTrackedObject, IMetadataItemEnumerator
{
    private IMetadataReader reader;
    private int index;

    public MetadataItemEnumerator(IMetadataReader reader)
        : this(reader, 0)
    {
    }

    private MetadataItemEnumerator(IMetadataReader reader, int index)
    {
        this.reader = reader.CreateRef();
        this.index = index;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.reader, disposing);
        base.Dispose(disposing);
    }

    public bool TryGetNext([NotNullWhen(true)] out IMetadataItem? item)
    {
        lock (this.Sync)
        {
            if (this.index >= this.reader.Count)
            {
                item = null;
                return false;
            }

            item = this.reader.GetItemByIndex(this.index);
            ++this.index;
            return true;
        }
    }

    public int Skip(int count)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(count);

        lock (this.Sync)
        {
            // Advances only as far as the items that remain. For example, with Count 5, index 3
            // and count 10, n is min(10, 2) = 2. Max(0, ...) keeps n at zero rather than negative
            // when index is already past Count.
            int n = Math.Min(count, Math.Max(0, this.reader.Count - this.index));
            this.index += n;
            return n;
        }
    }

    public void Reset()
    {
        lock (this.Sync)
        {
            this.index = 0;
        }
    }

    public IMetadataItemEnumerator Clone()
    {
        lock (this.Sync)
        {
            // The clone starts at this enumerator's current position and takes its own reader
            // reference, so disposing either one leaves the other usable.
            return new MetadataItemEnumerator(this.reader, this.index);
        }
    }
}
