/*
 * Builds and drives PNG row writers. When a filter is given and the compression level is above
 * zero, Create returns a parallel writer that filters and compresses itself; otherwise it returns
 * a libpng-backed writer. Rows go through WriteRow and end with Finish.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Native.LibPng;
using PaintDotNet.Rendering;
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace PaintDotNet.Imaging.Png;

internal abstract partial class PngRowWriter
{
    public abstract void WriteRow(ReadOnlySpan<byte> row);
    public abstract void Finish();

    public static PngRowWriter Create(LibPngWriteContext writeContext, Stream stream, int imageWidth, int bitDepth, LibPngColorType colorType, bool swap16, LibPngFilter? filter, ZLibCompressionStrategy compressionStrategy, int compressionLevel)
    {
        if (filter.HasValue && compressionLevel > 0)
        {
            int channelCount = colorType.GetChannelCount();
            // The byte length rounds the bit count up: width 3 at 1 bit with one channel gives
            // (3+7)/8 = 1, and width 10 at 8 bits with four channels gives (320+7)/8 = 40.
            int scanlineLength = (imageWidth * bitDepth * channelCount + 7) / 8;
            int bytesPerPixel = Math.Max(1, bitDepth * channelCount / 8); // PNG filters like Up, Sub, Avg, and Paeth must look back by "bytes per pixel" (abpp), which is bpp rounded up to the nearest whole byte, or 1 at minimum.
            return new ParallelPngRowWriter(stream, scanlineLength, bytesPerPixel, swap16, filter.Value, compressionStrategy, compressionLevel);
        }
        else
        {
            return new LibPngRowWriter(writeContext);
        }
    }

    public void WriteSource(IBitmapSource source)
    {
        // Writes every row, from 0 up to the source height.
        WriteSource(source, 0, source.Size.Height);
    }

    private static unsafe Task StartCopyPixels(IBitmapSource source, ILockedBitmap tile, uint bufferSize, RectInt32 srcRect)
    {
        // The task copies srcRect of the source into the tile's buffer on the thread pool inside a
        // trace event, so the tile must stay locked until the task completes.
        nint bufferPtr = (nint)tile.Buffer;
        int stride = tile.BufferStride;
        RectInt32? nullableSrcRect = srcRect;
        var task = Task.Run(() =>
        {
            using var sourceScope = Systrace.BeginEvent("source.CopyPixels");
            source.CopyPixels((void*)bufferPtr, stride, bufferSize, ref nullableSrcRect);
        });

        return task;
    }
}
