using PaintDotNet.Rendering;
using System;
using System.Threading.Tasks;

namespace PaintDotNet.Imaging.Png;

internal abstract partial class PngRowWriter
{
    /// <summary>
    /// Bytes of one band of rows copied from the source at a time.
    /// </summary>
    private const int bandByteSize = 1024 * 1024;

    /// <summary>
    /// Writes rowCount rows of the source, from row startRow down. The source (in the encoding
    /// format) is copied in bands into two tiles in turn: while the rows of one band are written,
    /// the next band is copied into the other tile.
    /// </summary>
    public unsafe void WriteSource(IBitmapSource source, int startRow, int rowCount)
    {
        SizeInt32 size = source.Size;
        ArgumentOutOfRangeException.ThrowIfNegative(startRow);
        ArgumentOutOfRangeException.ThrowIfNegative(rowCount);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(startRow + rowCount, size.Height, nameof(rowCount));

        if (rowCount == 0)
        {
            return;
        }

        PixelFormat pixelFormat = source.PixelFormat;
        int rowByteWidth = checked((int)(((long)size.Width * pixelFormat.GetInfoNoAddRef().BitsPerPixel + 7) / 8));
        int bandHeight = Math.Clamp(bandByteSize / Math.Max(1, rowByteWidth), 1, rowCount);

        using ILockedBitmap tile0 = BitmapAllocator.Allocate(size.Width, bandHeight, in pixelFormat);
        using ILockedBitmap tile1 = BitmapAllocator.Allocate(size.Width, bandHeight, in pixelFormat);
        ILockedBitmap[] tiles = [tile0, tile1];

        RectInt32 GetBandRect(int bandTop) => new RectInt32(0, bandTop, size.Width, Math.Min(bandHeight, startRow + rowCount - bandTop));

        int endRow = startRow + rowCount;
        int tileIndex = 0;
        Task copyTask = StartCopyPixels(source, tiles[0], checked((uint)tiles[0].BufferSize), GetBandRect(startRow));

        try
        {
            for (int bandTop = startRow; bandTop < endRow; bandTop += bandHeight)
            {
                RectInt32 bandRect = GetBandRect(bandTop);
                copyTask.GetAwaiter().GetResult();

                ILockedBitmap tile = tiles[tileIndex];
                int nextBandTop = bandTop + bandHeight;
                tileIndex ^= 1;
                copyTask = nextBandTop < endRow
                    ? StartCopyPixels(source, tiles[tileIndex], checked((uint)tiles[tileIndex].BufferSize), GetBandRect(nextBandTop))
                    : Task.CompletedTask;

                byte* pTile = (byte*)tile.Buffer;
                int stride = tile.BufferStride;
                for (int y = 0; y < bandRect.Height; ++y)
                {
                    WriteRow(new ReadOnlySpan<byte>(pTile + (nint)y * stride, rowByteWidth));
                }
            }
        }
        finally
        {
            // The tiles stay locked until no copy into them is pending.
            try
            {
                copyTask.Wait();
            }
            catch (AggregateException) when (copyTask.IsFaulted)
            {
                // Already seen, or the write failed first and its exception is the one to throw.
            }
        }
    }
}
