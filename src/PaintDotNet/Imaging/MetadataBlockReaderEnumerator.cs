/*
 * Walks the readers of a metadata block reader by position, handing out one per TryGetNext call
 * until the index reaches Count. The enumerator keeps the result of CreateRef on the block reader
 * and frees it on dispose. Every cursor operation locks Sync, so concurrent callers see a
 * consistent index.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

internal sealed class MetadataBlockReaderEnumerator
    : RefTrackedObject, IObjectRefEnumerator
{
    private IMetadataBlockReader blockReader;
    private int index;

    public MetadataBlockReaderEnumerator(IMetadataBlockReader blockReader)
        : this(blockReader, 0)
    {
    }

    private MetadataBlockReaderEnumerator(IMetadataBlockReader blockReader, int index)
    {
        this.blockReader = blockReader.CreateRef();
        this.index = index;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref blockReader, disposing);
        base.Dispose(disposing);
    }

    public bool TryGetNext([NotNullWhen(true)] out IObjectRef? value)
    {
        lock (Sync)
        {
            if (index >= blockReader.Count)
            {
                value = null;
                return false;
            }
            else
            {
                value = blockReader.GetReaderByIndex(index);
                index++;
                return true;
            }
        }
    }

    public int Skip(int count)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(count);

        lock (Sync)
        {
            // Clamps to the blocks left: with Count 5, index 3 and count 10, the result is 2. Max
            // keeps the result at zero if Count has dropped below the index.
            int realCount = Math.Min(count, Math.Max(0, blockReader.Count - index));
            index += realCount;
            return realCount;
        }
    }

    public void Reset()
    {
        lock (Sync)
        {
            index = 0;
        }
    }

    public IObjectRefEnumerator Clone()
    {
        lock (Sync)
        {
            return new MetadataBlockReaderEnumerator(blockReader, index);
        }
    }
}
