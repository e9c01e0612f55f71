using PaintDotNet.Rendering;
using System;
using System.Buffers;
using System.Threading;

namespace PaintDotNet.Imaging
{
    internal sealed partial class BitmapStripeCache<TPixel>
    {
        /// <summary>
        /// One row of the source. A source that can be locked gives its rows straight from its
        /// lock; otherwise the row's stripe is copied from the source the first time one of its
        /// rows is asked for (one thread at a time, under the render lock) and kept until it is
        /// cleared.
        /// </summary>
        private unsafe ReadOnlySpan<TPixel> GetRow(int y)
        {
            if ((uint)y >= (uint)this.sourceSize.Height)
            {
                throw new ArgumentOutOfRangeException(nameof(y));
            }

            if (this.sourceLock is not null)
            {
                return this.sourceLockRegion.Rows[y].Span;
            }

            TPixel[][] stripeBuffers = this.stripeBuffers ?? throw new ObjectDisposedException(GetType().Name);
            int width = this.sourceSize.Width;
            int stripeIndex = y >> this.stripeHeightLog2;
            int stripeTop = stripeIndex << this.stripeHeightLog2;
            TPixel[]? stripeBuffer = Volatile.Read(ref stripeBuffers[stripeIndex]);

            if (stripeBuffer is null)
            {
                this.renderLock.Enter();
                try
                {
                    stripeBuffer = Volatile.Read(ref stripeBuffers[stripeIndex]);

                    if (stripeBuffer is null)
                    {
                        int stripeHeight = Math.Min(1 << this.stripeHeightLog2, this.sourceSize.Height - stripeTop);
                        int stride = width * sizeof(TPixel);
                        TPixel[] newBuffer = ArrayPool<TPixel>.Shared.Rent(width * stripeHeight);

                        fixed (TPixel* pBuffer = newBuffer)
                        {
                            this.source.CopyPixels(pBuffer, stride, checked((uint)(stride * stripeHeight)), new RectInt32(0, stripeTop, width, stripeHeight));
                        }

                        Volatile.Write(ref stripeBuffers[stripeIndex], newBuffer);
                        stripeBuffer = newBuffer;
                    }
                }
                finally
                {
                    this.renderLock.Exit();
                }
            }

            return new ReadOnlySpan<TPixel>(stripeBuffer, (y - stripeTop) * width, width);
        }
    }
}
