/*
 * Reads a bitmap source one row at a time into a one-pixel-high temporary bitmap that stays locked
 * for the cursor's whole life, so Buffer, RowExtent and RowSpan keep pointing at the same memory.
 * Setting Row copies that source row into it. Dispose releases the source reference, then the
 * lock, then the bitmap.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Provides a sequential access to rows in a bitmap.
    /// </summary>
    /// <typeparam name="TPixel">The pixel type.</typeparam>
    internal sealed class BitmapRowCursor<TPixel>
        : Disposable
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IBitmapSource<TPixel> source;
        private bool sourceIsSolidColor;
        private SizeInt32 sourceSize;

        /// <summary>
        /// Null until the first Row assignment; Row reports -1 meanwhile.
        /// </summary>
        private int? row;

        private IBitmap<TPixel> rowBuffer;
        private IBitmapLock<TPixel> rowBufferLock;
        private unsafe TPixel* pRowBuffer;

        public unsafe BitmapRowCursor(IBitmapSource<TPixel> source)
        {
            this.source = source.CreateRefT();
            this.sourceSize = source.Size;
            this.rowBuffer = BitmapAllocator.Allocate<TPixel>(
                this.sourceSize.Width,
                1,
                BitmapAllocationOptions.Temporary);
            this.rowBufferLock = this.rowBuffer.Lock(BitmapLockOptions.Write | BitmapLockOptions.Read);
            this.pRowBuffer = this.rowBufferLock.Buffer;
            this.sourceIsSolidColor = this.source.IsSolidColorBitmapSource(out _);

            // No finalizer pass runs for the cursor, so its resources are released only through
            // Dispose.
            GC.SuppressFinalize(this);
        }

        protected override unsafe void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            // The lock is freed before the bitmap it locks, and the pointer is cleared because the
            // memory it addressed is no longer held.
            DisposableUtil.Free(ref this.rowBufferLock, disposing);
            DisposableUtil.Free(ref this.rowBuffer, disposing);
            this.pRowBuffer = null;

            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel> Source => this.source;

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.sourceSize;
        }

        public int Row
        {
            get => this.row ?? -1;

            set
            {
                // Valid rows are 0 to Height - 1; with a height of 10, assigning 10 or -1 throws.
                if (value < 0 || value >= this.sourceSize.Height)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
                else if (value != this.row)
                {
                    bool first = this.row is null;
                    this.row = value;

                    // A solid-color source yields identical rows, so it is copied only on the
                    // first assignment and later moves just update the index. Reassigning the
                    // current row copies nothing.
                    if (first || !this.sourceIsSolidColor)
                    {
                        this.source.CopyPixels(this.rowBufferLock, new Point2Int32(0, this.row.Value));
                    }
                }
            }
        }

        public unsafe TPixel* Buffer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.pRowBuffer;
        }

        /// <summary>
        /// Spans Width pixels of the row buffer and shows the row copied by the last Row change,
        /// until the next change or Dispose.
        /// </summary>
        public unsafe ExtentPtr<TPixel> RowExtent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new ExtentPtr<TPixel>(this.pRowBuffer, this.sourceSize.Width);
        }

        public unsafe ReadOnlySpan<TPixel> RowSpan
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new ReadOnlySpan<TPixel>(this.pRowBuffer, this.sourceSize.Width);
        }
    }
}
