/*
 * Computes thumbnail dimensions that keep the image's aspect ratio, using integer arithmetic that
 * truncates and holds each scaled edge to at least 1 pixel. One overload fits the image inside a
 * bounding size. The other caps the longer edge at a single maximum length, and a maximum below 1
 * yields SizeInt32.Zero.
 */
using System;

namespace PaintDotNet.Rendering
{
    internal static class ThumbnailHelpersInternal
    {
        internal static SizeInt32 ComputeThumbnailSize(
            SizeInt32 originalSize,
            SizeInt32 maxThumbnailSize)
        {
            // An image that already fits inside the bounds is returned unchanged and is never
            // enlarged.
            if (originalSize.Width <= maxThumbnailSize.Width
                && originalSize.Height <= maxThumbnailSize.Height)
            {
                return originalSize;
            }

#pragma warning disable format // @formatter:off
            // v scales the image to the maximum width and h scales it to the maximum height. For
            // example, 400x200 within 100x100 gives v = (100, 50) and h = (200, 100).
            SizeInt32 v = new SizeInt32(Math.Max(1, (originalSize.Width * maxThumbnailSize.Width) / originalSize.Width),
                                        Math.Max(1, (originalSize.Height * maxThumbnailSize.Width) / originalSize.Width));

            SizeInt32 h = new SizeInt32(Math.Max(1, (originalSize.Width * maxThumbnailSize.Height) / originalSize.Height),
                                        Math.Max(1, (originalSize.Height * maxThumbnailSize.Height) / originalSize.Height));
#pragma warning restore format // @formatter:on

            // v is used unless it overflows the bounds. For example, 200x400 within 100x100 gives
            // v = (100, 200), which is too tall, so h = (50, 100) is returned.
            if (v.Width > maxThumbnailSize.Width || v.Height > maxThumbnailSize.Height)
            {
                return h;
            }
            else
            {
                return v;
            }
        }

        internal static SizeInt32 ComputeThumbnailSize(
            SizeInt32 originalSize,
            int maxEdgeLength)
        {
            // A maximum edge length of zero or less has no valid thumbnail, so an empty size is
            // returned.
            if (maxEdgeLength < 1)
            {
                return SizeInt32.Zero;
            }

            return ComputeThumbnailSizeImpl(originalSize, maxEdgeLength);
        }

        /// <summary>
        /// The longer edge is capped at maxEdgeLength but never enlarged (Math.Min), and the
        /// shorter edge is scaled by the same ratio. For example, 1000x10 with a maximum of 64
        /// gives width 64 and height 10*64/1000 = 0, which is raised to 1.
        /// </summary>
        private static SizeInt32 ComputeThumbnailSizeImpl(
            SizeInt32 originalSize,
            int maxEdgeLength)
        {
#pragma warning disable format // @formatter:off
            SizeInt32 thumbSize;
            if (originalSize.Width > originalSize.Height)
            {
                int width = Math.Min(originalSize.Width, maxEdgeLength);
                thumbSize = new SizeInt32(width,
                                          Math.Max(1, (originalSize.Height * width) / originalSize.Width));
            }
            else if (originalSize.Height > originalSize.Width)
            {
                int height = Math.Min(originalSize.Height, maxEdgeLength);
                thumbSize = new SizeInt32(Math.Max(1, (originalSize.Width * height) / originalSize.Height),
                                          height);
            }
            else
            {
                // A square image keeps its edges equal, each becoming the smaller of the original
                // edge and the maximum.
                int edgeLength = Math.Min(originalSize.Width, maxEdgeLength);
                thumbSize = new SizeInt32(edgeLength, edgeLength);
            }
#pragma warning restore format // @formatter:on
            return thumbSize;
        }
    }
}
