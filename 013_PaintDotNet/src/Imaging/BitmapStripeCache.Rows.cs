using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Buffers;
using System.Threading;

namespace PaintDotNet.Imaging
{
    partial class BitmapStripeCache<TPixel>
    {
        /// <summary>
        /// Row <paramref name="y"/> of the source: straight from its lock when it has one, else
        /// from the stripe that holds the row, which is rendered (whole, under the render lock)
        /// the first time one of its rows is asked for.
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

            TPixel[][] stripeBuffers = this.stripeBuffers ?? throw new ObjectDisposedException(nameof(BitmapStripeCache<TPixel>));
            int stripeIndex = y >> this.stripeHeightLog2;
            int stripeTop = stripeIndex << this.stripeHeightLog2;
            int width = this.sourceSize.Width;
            TPixel[]? stripe = Volatile.Read(ref stripeBuffers[stripeIndex]);

            if (stripe is null)
            {
                using (this.renderLock.UseLock())
                {
                    stripe = stripeBuffers[stripeIndex];

                    if (stripe is null)
                    {
                        int stripeHeight = Math.Min(1 << this.stripeHeightLog2, this.sourceSize.Height - stripeTop);
                        stripe = ArrayPool<TPixel>.Shared.Rent(width * stripeHeight);

                        fixed (TPixel* pStripe = stripe)
                        {
                            RegionPtr<TPixel> region = new(pStripe, width, stripeHeight, width * sizeof(TPixel));
                            this.source.CopyPixels(region, new Point2Int32(0, stripeTop));
                        }

                        Volatile.Write(ref stripeBuffers[stripeIndex], stripe);
                    }
                }
            }

            return new ReadOnlySpan<TPixel>(stripe, (y - stripeTop) * width, width);
        }
    }
}
