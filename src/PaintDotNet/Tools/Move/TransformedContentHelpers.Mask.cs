using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;

namespace PaintDotNet.Tools.Move
{
    partial class TransformedContentHelpers
    {
        /// <summary>
        /// Antialiased coverage is measured on a grid of this many by this many samples per pixel.
        /// </summary>
        private const int AntialiasedSamplesPerAxis = 4;

        /// <summary>
        /// The coverage of renderBounds by srcCoverageBounds after it is moved by the matrix, when it
        /// is the same for every pixel: Opaque when renderBounds lies wholly inside the transformed
        /// rectangle, Transparent when the two do not overlap at all, and null otherwise. Both
        /// shapes are convex and each has a pair of axis-aligned edge directions (renderBounds in
        /// canvas space, srcCoverageBounds in source space), so comparing bounds in both spaces
        /// decides overlap exactly.
        /// </summary>
        private static ColorAlpha8? GetMaskFill(
            IDirect2DFactory factoryForGeometryCalculations,
            RectInt32 renderBounds,
            RectInt32 srcCoverageBounds,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken cancelToken)
        {
            cancelToken.ThrowIfCancellationRequested();

            if (!renderBounds.HasArea || !srcCoverageBounds.HasArea)
            {
                return ColorAlpha8.Transparent;
            }

            GetTransformedCorners(
                matrixHelper.Inverse,
                renderBounds.Left, renderBounds.Top, renderBounds.Right, renderBounds.Bottom,
                out double renderInSrcLeft, out double renderInSrcTop, out double renderInSrcRight, out double renderInSrcBottom);

            // Every corner of renderBounds inside the source rectangle means all of it is inside,
            // since both are convex.
            if (renderInSrcLeft >= srcCoverageBounds.Left
                && renderInSrcTop >= srcCoverageBounds.Top
                && renderInSrcRight <= srcCoverageBounds.Right
                && renderInSrcBottom <= srcCoverageBounds.Bottom)
            {
                return ColorAlpha8.Opaque;
            }

            if (renderInSrcRight <= srcCoverageBounds.Left
                || renderInSrcBottom <= srcCoverageBounds.Top
                || renderInSrcLeft >= srcCoverageBounds.Right
                || renderInSrcTop >= srcCoverageBounds.Bottom)
            {
                return ColorAlpha8.Transparent;
            }

            GetTransformedCorners(
                matrixHelper.Matrix,
                srcCoverageBounds.Left, srcCoverageBounds.Top, srcCoverageBounds.Right, srcCoverageBounds.Bottom,
                out double srcInRenderLeft, out double srcInRenderTop, out double srcInRenderRight, out double srcInRenderBottom);

            if (srcInRenderRight <= renderBounds.Left
                || srcInRenderBottom <= renderBounds.Top
                || srcInRenderLeft >= renderBounds.Right
                || srcInRenderTop >= renderBounds.Bottom)
            {
                return ColorAlpha8.Transparent;
            }

            return null;
        }

        /// <summary>
        /// Writes each pixel's coverage by srcCoverageBounds moved by the matrix: the share of its
        /// sample points that land inside, or with Aliased, whether its center does. Returns
        /// whether any pixel has coverage.
        /// </summary>
        private static bool CopyMaskPixelsAntialiased(
            RegionPtr<ColorAlpha8> dstMask,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            AntialiasMode antialiasMode,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken cancelToken)
        {
            Matrix3x2Double inverse = matrixHelper.Inverse;
            int samplesPerAxis = antialiasMode == AntialiasMode.Aliased ? 1 : AntialiasedSamplesPerAxis;
            int sampleCount = samplesPerAxis * samplesPerAxis;
            double sampleStep = 1.0 / samplesPerAxis;
            bool anyCoverage = false;

            for (int y = 0; y < dstMask.Height; ++y)
            {
                cancelToken.ThrowIfCancellationRequested();

                for (int x = 0; x < dstMask.Width; ++x)
                {
                    int insideCount = 0;

                    for (int sy = 0; sy < samplesPerAxis; ++sy)
                    {
                        double pixelY = renderOffset.Y + y + ((sy + 0.5) * sampleStep);

                        for (int sx = 0; sx < samplesPerAxis; ++sx)
                        {
                            double pixelX = renderOffset.X + x + ((sx + 0.5) * sampleStep);
                            Point2Double srcPt = inverse.Transform(pixelX, pixelY);

                            if (srcPt.X >= srcCoverageBounds.Left
                                && srcPt.X < srcCoverageBounds.Right
                                && srcPt.Y >= srcCoverageBounds.Top
                                && srcPt.Y < srcCoverageBounds.Bottom)
                            {
                                ++insideCount;
                            }
                        }
                    }

                    byte coverage = (byte)(((insideCount * 255) + (sampleCount / 2)) / sampleCount);
                    dstMask[x, y] = new ColorAlpha8(coverage);
                    anyCoverage |= coverage != 0;
                }
            }

            return anyCoverage;
        }

        private static void GetTransformedCorners(
            Matrix3x2Double matrix,
            double left,
            double top,
            double right,
            double bottom,
            out double boundsLeft,
            out double boundsTop,
            out double boundsRight,
            out double boundsBottom)
        {
            Point2Double p0 = matrix.Transform(left, top);
            Point2Double p1 = matrix.Transform(right, top);
            Point2Double p2 = matrix.Transform(left, bottom);
            Point2Double p3 = matrix.Transform(right, bottom);

            boundsLeft = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
            boundsTop = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
            boundsRight = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
            boundsBottom = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));
        }
    }
}
