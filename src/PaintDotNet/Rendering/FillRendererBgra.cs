/*
 * Fills every pixel of a destination surface with one stored BGRA color, writing each pixel as a
 * 32-bit value. Packed rows are filled in one call; padded rows are filled one at a time.
 */
using System;
using PaintDotNet.SystemLayer;

namespace PaintDotNet.Rendering
{
    public sealed class FillRendererBgra
        : RendererBgraBase
    {
        private ColorBgra color;

        /// <summary>
        /// Holds a reference to the given object for as long as this renderer keeps it; Dispose
        /// clears it.
        /// </summary>
        private object keepAlive;

        protected override unsafe void OnRender(ISurface<ColorBgra> dstCropped, Point2Int32 srcRect)
        {
            uint color = this.color.Bgra;
            int width = ((IRenderer<ColorBgra>)dstCropped).Width;
            int height = ((IRenderer<ColorBgra>)dstCropped).Height;

            // A stride of width times 4 bytes means no row padding, e.g. width 100 and stride 400,
            // so all width*height values are contiguous; ulong keeps that product from
            // overflowing.
            if (dstCropped.Stride == (int)(width * 4))
            {
                ulong count = (ulong)width * (ulong)height;
                Memory.FillMemoryUInt32((uint*)((IntPtr)dstCropped.Scan0).ToPointer(), color, count);
            }
            else
            {
                uint count = (uint)width;

                // With padding, only width values are written from each row's own start, leaving
                // the gap bytes untouched.
                for (int y = 0; y < height; y++)
                {
                    ColorBgra* p = (ColorBgra*)((IntPtr)dstCropped.GetRowPointer(y)).ToPointer();
                    Memory.FillMemoryUInt32((uint*)p, color, count);
                }
            }
        }

        internal FillRendererBgra(int width, int height, ColorBgra color, object keepAlive)
            : this(width, height, color)
        {
            this.keepAlive = keepAlive;
        }

        public FillRendererBgra(int width, int height, ColorBgra color)
            : base(width, height)
        {
            this.color = color;
        }

        protected override void Dispose(bool disposing)
        {
            this.keepAlive = null;
            base.Dispose(disposing);
        }
    }
}
